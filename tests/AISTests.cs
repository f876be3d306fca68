/*
 * Checks AIS target and safety-message handling against a fixed set of target lines. Each test
 * writes the lines to AISTargets.txt in the data cache folder, builds a receiver on that file and
 * a handler on the receiver, and has the receiver report every line before asserting. The
 * assertions read which target names the handler lists as its filters, sort order and
 * dangerous-only setting change, and check that the two MSG lines arrive as safety messages. Data
 * is reset before and after each test, so settings one test stores do not reach the next.
 */
using System;
using System.IO;
using System.Linq;
using Torrimex.Navsuite.DataCaching;
using Torrimex.Navsuite.EventMediator;
using Torrimex.Navsuite.EventMediatorPublishableEvents;
using Torrimex.Navsuite.Geo;
using Torrimex.Navsuite.SetupProperties;
using Torrimex.Navsuite.SharedLocalModules.AIS;
using Torrimex.Navsuite.Stubs;
using Xunit;

namespace Torrimex.Navsuite.Applications.Dialog.Tests
{
    public class AISTests : IDisposable
    {
        // Own vessel stopped at 50N 1W. ALPHA 3 NM N heading for it at 10 kn (CPA 0, TCPA 18 min); BRAVO
        // 3.9 NM E crossing north at 2 kn; CHARLIE 12 NM N going away; DELTA stopped 0.7 NM SW; ECHO 1 NM N,
        // 1.5 NM E heading south at 12 kn (CPA 1.5 NM, TCPA 5 min).
        private static readonly string[] Targets =
        {
            "VDO\t211000000\tOWN\t37\t50\t-1\t0\t0",
            "VDM\t211000005\tALPHA\t70\t50.05\t-1\t180\t10",
            "VDM\t211000003\tBRAVO\t80\t50\t-0.9\t0\t2",
            "VDM\t211000001\tCHARLIE\t60\t50.2\t-1\t0\t25",
            "VDM\t211000004\tDELTA\t52\t49.99\t-1.01\t0\t0",
            "VDM\t211000002\tECHO\t37\t50.0167\t-0.9611\t180\t12",
            "MSG\t211000005\tNOT UNDER COMMAND",
            "MSG\t211000002\tDIVERS DOWN"
        };

        /// <summary>
        /// ResetData runs on both sides of each test, so a test starts from the same data whether
        /// or not another test ran before it.
        /// </summary>
        public AISTests()
        {
            TestSupport.ResetData();
        }

        public void Dispose()
        {
            TestSupport.ResetData();
        }

        /// <summary>
        /// The event handler is attached before ReportAll, so the safety messages reported by that
        /// call reach onMessage. A null onMessage adds nothing to the event.
        /// </summary>
        private static AISHandler StartHandler(AISUpdateSafetyMessageDelegate onMessage = null)
        {
            string file = Path.Combine(DataCache.Instance.DataFolder, "AISTargets.txt");
            Directory.CreateDirectory(DataCache.Instance.DataFolder);
            File.WriteAllLines(file, Targets);
            AISReceiver receiver = new AISReceiver(file);
            AISHandler handler = new AISHandler(receiver);
            handler.AISUpdateSafetyMessageEvent += onMessage;
            receiver.ReportAll();
            return handler;
        }

        /// <summary>
        /// Reduces the sorted list to column 1 of each row, joined by commas (for example
        /// "ALPHA,BRAVO"), which the assertions compare with target names.
        /// </summary>
        private static string Listed(AISHandler handler)
        {
            return string.Join(",", handler.GetSortedAISSourcesStrings().Cast<string[]>().Select(row => row[1]));
        }

        [Fact]
        public void TargetsAreFilteredByDistanceSpeedAndTypeUntilTheSettingsAreRestored()
        {
            AISHandler handler = StartHandler();
            handler.ShipListSortBy = AISDataSort.Name;
            // Five, not six: the VDO line is the own vessel, and only the five VDM lines count as
            // targets.
            Assert.Equal(5, handler.AISObjectsCount);

            // At 5 NM only CHARLIE, 12 NM north, drops out; every other target is within 3.9 NM.
            handler.FilterDistanceMax = Distance.NM(5).InMeters;
            Assert.Equal("ALPHA,BRAVO,DELTA,ECHO", Listed(handler));

            handler.FilterDistanceMax = Distance.NM(300).InMeters;
            // The distance limit is raised past every target, then a 5 kn minimum keeps the three
            // moving at 10, 25 and 12 kn and drops BRAVO at 2 kn and the stopped DELTA.
            handler.FilterSpeedMin = Speed.Knots(5).InMetersPerSecond;
            Assert.Equal("ALPHA,CHARLIE,ECHO", Listed(handler));

            handler.FilterSpeedMin = 0;
            // With these two groups off, BRAVO (type 80) and ECHO (type 37) go, while the types
            // 70, 60 and 52 stay listed.
            handler.FilterTanker = false;
            handler.FilterOther = false;
            Assert.Equal("ALPHA,CHARLIE,DELTA", Listed(handler));

            // Kept on this console, and restored by the AIS reset.
            Assert.False(StartHandler().FilterTanker);
            // The published event reaches the first handler through the mediator, and its list
            // grows back to all five rows, so the two type filters were undone.
            EventMediatorFacade.Publish(new AISRestoreLocalSettingsEventArgs());
            Assert.Equal(5, handler.GetSortedAISSourcesStrings().Count);
        }

        /// <summary>
        /// Name sorts alphabetically, MMSI ascending (CHARLIE 211000001 up to ALPHA 211000005),
        /// Range nearest first (DELTA at 0.7 NM up to CHARLIE at 12 NM), and CPA puts ALPHA, on a
        /// collision course, first.
        /// </summary>
        [Theory]
        [InlineData(AISDataSort.Range, "DELTA,ECHO,ALPHA,BRAVO,CHARLIE")]
        [InlineData(AISDataSort.CPA, "ALPHA,DELTA,ECHO,BRAVO,CHARLIE")]
        [InlineData(AISDataSort.TCPA, "BRAVO,DELTA,ECHO,ALPHA,CHARLIE")]
        [InlineData(AISDataSort.Name, "ALPHA,BRAVO,CHARLIE,DELTA,ECHO")]
        [InlineData(AISDataSort.MMSI, "CHARLIE,ECHO,BRAVO,DELTA,ALPHA")]
        public void TargetsAreSortedAsSet(AISDataSort sort, string expected)
        {
            AISHandler handler = StartHandler();
            handler.ShipListSortBy = sort;
            Assert.Equal(expected, Listed(handler));
        }

        [Fact]
        public void DangerousOnlyListsTargetsWithinTheCpaAndTcpaLimits()
        {
            AISHandler handler = StartHandler();
            // With the shipped limits only DELTA counts as dangerous. ALPHA (TCPA 18 min) needs a
            // TCPA limit of 20 and drops again at 10. ECHO (CPA 1.5 NM, TCPA 5 min) joins once the
            // CPA limit is 2 NM.
            handler.DangerousOnly = true;
            Assert.Equal("DELTA", Listed(handler));

            GlobalProperties.Instance.AISTCPAMin = 20;
            Assert.Equal("DELTA,ALPHA", Listed(handler));

            GlobalProperties.Instance.AISTCPAMin = 10;
            GlobalProperties.Instance.AISCPAMin = Distance.NM(2).InMeters;
            Assert.Equal("DELTA,ECHO", Listed(handler));
            // ECHO, found by its MMSI, also shows as dangerous in the long format.
            Assert.Contains("Dangerous: Yes", string.Format(new AISFormatProvider(), "{0:aislong}", handler.Find("211000002")));
        }

        [Fact]
        public void SafetyMessagesAreListedAndCleared()
        {
            int received = 0;
            AISHandler handler = StartHandler((sender, e) => received++);
            // Two, one per MSG line, because StartHandler attaches the counter before ReportAll.
            Assert.Equal(2, received);

            Func<string> senders = () => string.Join(",", handler.GetSortedAISMessagesStrings().Cast<string[]>().Select(row => row[2]));
            // The default order puts ECHO's message before ALPHA's, the reverse of their order in
            // the file; sorting by Sender makes the order alphabetical.
            Assert.Equal("ECHO,ALPHA", senders());
            handler.SafetyMessagesListSortBy = AISMessageSort.Sender;
            Assert.Equal("ALPHA,ECHO", senders());
            // The message with id "1" is ALPHA's, from the first MSG line in the file.
            Assert.Contains("NOT UNDER COMMAND", string.Format(new AISFormatProvider(), "{0:aislong}", handler.GetMessage("1")));

            // Clearing empties both the message count and the sorted list.
            handler.ClearMessages();
            Assert.Equal(0, handler.AISMsgCount);
            Assert.Empty(handler.GetSortedAISMessagesStrings());
        }
    }
}
