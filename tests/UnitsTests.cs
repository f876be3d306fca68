/*
 * Tests the distance, depth, speed and angle conversions against exact factors, and checks that
 * the nautical format provider shows values in the display unit saved through
 * UpdateUnitsCacheAccessor. xUnit builds a new instance for each test and disposes it afterwards,
 * so data is reset before and after every test and a saved unit choice cannot leak into the next
 * test.
 */
using System;
using System.Linq;
using Torrimex.Navsuite.Common.UnitConversion;
using Torrimex.Navsuite.DataCaching;
using Torrimex.Navsuite.Geo;
using Xunit;

namespace Torrimex.Navsuite.Applications.Dialog.Tests
{
    public class UnitsTests : IDisposable
    {
        public UnitsTests()
        {
            TestSupport.ResetData();
        }

        public void Dispose()
        {
            TestSupport.ResetData();
        }

        [Fact]
        public void DistanceConvertsByTheRealFactors()
        {
            // The expected values are exact definitions, so nine decimal places leave room only
            // for floating-point rounding.
            Assert.Equal(1852.0, Distance.NM(1).InMeters, 9);
            Assert.Equal(1609.344, Distance.SM(1).InMeters, 9);
            Assert.Equal(1.0, Distance.Feet(3).InYards, 9);
            Assert.Equal(1.852, Distance.NM(1).InKM, 9);
            // These reverse the factors: 0.3048 metres is one foot, and 1.609344 of the first unit
            // is one of the last.
            Assert.Equal(1.0, Distance.Meters(0.3048).InFeet, 9);
            Assert.Equal(1.0, Distance.KM(1.609344).InSM, 9);
        }

        [Fact]
        public void DepthConvertsByTheRealFactors()
        {
            // One fathom is 6 feet, and 6 × 0.3048 = 1.8288 metres, so 1.8288 metres converts back
            // to exactly one fathom.
            Assert.Equal(6.0, Depth.Fathoms(1).InFeet, 9);
            Assert.Equal(1.8288, Depth.Feet(6).InMeters, 9);
            Assert.Equal(1.0, Depth.Meters(1.8288).InFathoms, 9);
        }

        [Fact]
        public void SpeedConvertsByTheRealFactors()
        {
            Assert.Equal(1.852, Speed.Knots(1).InKPH, 9);
            Assert.Equal(1852.0 / 3600.0, Speed.Knots(1).InMetersPerSecond, 9);
            Assert.Equal(1.0, Speed.KPH(1.609344).InMilePerHour, 9);
            // 1852 / 1609.344 ≈ 1.150779, the per-hour rate that equals one knot.
            Assert.Equal(1.0, Speed.MilesPerHour(1852.0 / 1609.344).InKnots, 9);
            // 1 m/s × 3600 s / 1000 = 3.6.
            Assert.Equal(3.6, Speed.MetersPerSecond(1).InKPH, 9);
        }

        [Fact]
        public void AngleConvertsDegreesAndRadians()
        {
            Assert.Equal(Math.PI, Angle.Deg(180).InRad, 12);
            Assert.Equal(90.0, Angle.Rad(Math.PI / 2).InDeg, 12);
        }

        /// <summary>
        /// With "-u" the output has only the number and with "+u" the unit name follows it: 1852 m
        /// is 1.852 km, which gives "1.85", and 1.8288 m is 6 feet.
        /// </summary>
        [Theory]
        [InlineData("DistanceLarge", "Kilometers", 1852.0, "{0:ns.DistanceLarge.-u[0.00]}", "1.85")]
        [InlineData("DistanceSmall", "Meters", 0.9144, "{0:ns.DistanceSmall.-u[0.0]}", "0.9")]
        [InlineData("Depth", "Feet", 1.8288, "{0:ns.Depth.+u[0.00]}", "6.00 Feet")]
        public void FormatShowsTheSIValueInTheSelectedDisplayUnit(string code, string unitsName, double siValue, string format, string expected)
        {
            // The unit is saved before formatting, and the raw double is read as an SI value.
            DataCache.Instance.AccessDataCache(new UpdateUnitsCacheAccessor(code, unitsName));

            Assert.Equal(expected, string.Format(NauticalFormatProvider.Instance, format, siValue));
        }

        [Fact]
        public void UnitFormatWrittenByTheSetupIsReadBackAfterARestart()
        {
            // The returned ids must be non-zero and differ between codes.
            var columnId = (int)DataCache.Instance.AccessDataCache(new UpdateUnitsCacheAccessor("Depth", "Fathoms"));
            var timeColumnId = (int)DataCache.Instance.AccessDataCache(new UpdateUnitsCacheAccessor("TimeLocal", "Time (12 Local)"));
            // The choices must survive the restart, which is why the assertions come after it.
            TestSupport.RestartDataCache();

            Assert.NotEqual(0, columnId);
            Assert.NotEqual(columnId, timeColumnId);
            Assert.Equal("Fathoms", NauticalFormatProvider.Instance.GetUnitInfo("Depth").CurrentDisplayUnit);
            Assert.Equal("12L", NauticalFormatProvider.Instance.GetUnitInfo("TimeLocal").CurrentUnit);
            // The formatter takes a Depth value as well as a double.
            Assert.Equal("1.00 Fathoms", string.Format(NauticalFormatProvider.Instance, "{0:ns.Depth.+u[0.00]}", Depth.Meters(1.8288)));
        }

        [Theory]
        [InlineData(typeof(LiquidVolumeUnits), "Volume", new[] { "Gallons (US)", "Liters", "Gallons (Imperial)" })]
        public void UnitListPositionSelectsTheUnitTheListNames(Type unitsEnum, string code, string[] setupUnitsNames)
        {
            // The setup lists key each name by its 1-based position and the setup casts the key back to
            // the enum, whose member it saves under the units name; the list preselects the displayed unit by name.
            string[] names = Enum.GetNames(unitsEnum);
            // Positions start at 1, so the enum members must be numbered 1 to N in declaration
            // order, and setupUnitsNames needs at least N entries.
            for (int position = 1; position <= names.Length; position++)
            {
                Assert.Equal(names[position - 1], Enum.GetName(unitsEnum, position));
                DataCache.Instance.AccessDataCache(new UpdateUnitsCacheAccessor(code, setupUnitsNames[position - 1]));
                Assert.Equal(names[position - 1], NauticalFormatProvider.Instance.GetUnitInfo(code).CurrentDisplayUnit);
            }
        }
    }
}
