using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Torrimex.Navsuite.HardwareServiceInterface;
using Xunit;

namespace Torrimex.Navsuite.Applications.Dialog.Tests
{
    /// <summary>
    /// The backlight form as the host's keys drive it, with the levels kept by the simulation
    /// (DebugBacklight on: the simulation starts at 23%, step 5, and 44%, step 9)
    /// and by the CIP stand-in (it starts at 100%, step 20).
    /// </summary>
    public class BacklightFormTests
    {
        private const Keys Backlight = ServiceKeys.BacklightKey;

        /// <summary>
        /// IndexOf maps a percentage to a step index and caps anything above 100 (255 gives 19),
        /// and Percentage maps back (3 gives 16, 19 gives 100). 21 and 22 fall on either side of a
        /// step boundary, giving 3 and 4.
        /// </summary>
        [Fact]
        public void LevelsMapToStepsAndSteps_ToLevels()
        {
            Assert.Equal(0, BacklightForm.IndexOf(0));
            Assert.Equal(3, BacklightForm.IndexOf(21));
            Assert.Equal(4, BacklightForm.IndexOf(22));
            Assert.Equal(19, BacklightForm.IndexOf(100));
            Assert.Equal(19, BacklightForm.IndexOf(255));
            Assert.Equal(0, BacklightForm.Percentage(0));
            Assert.Equal(16, BacklightForm.Percentage(3));
            Assert.Equal(100, BacklightForm.Percentage(19));
        }

        [Theory]
        [InlineData(true, 5)]
        [InlineData(false, 20)]
        public void BacklightKeyShowsFirstDisplay_AndUpStopsAtTopStep(bool debugBacklight, int firstStep)
        {
            using (var unit = new DisplayUnit(debugBacklight))
            {
                unit.Keys.Press(Backlight);
                Assert.Equal("Backlight One " + firstStep, unit.Keys.Shown);

                // From the first step, 21 - firstStep presses reach 20; one more Up changes
                // nothing, so 20 is the top.
                unit.Keys.Press(Enumerable.Repeat(Keys.Up, 21 - firstStep).ToArray());
                Assert.Equal("Backlight One 20", unit.Keys.Shown);
                unit.Keys.Press(Keys.Up);
                Assert.Equal("Backlight One 20", unit.Keys.Shown);
                // The CIP level is checked only when the simulation is off; with debugBacklight
                // true the || passes at once.
                Assert.True(debugBacklight || unit.Keys.CipLevel(0) == 100);
            }
        }

        [Theory]
        [InlineData(true, 5)]
        [InlineData(false, 20)]
        public void EscapeRestoresSavedStep_ThenCloses(bool debugBacklight, int firstStep)
        {
            using (var unit = new DisplayUnit(debugBacklight))
            {
                // Each Down lowers the shown step by one, and the CIP level follows at once. Shown
                // step s is index s-1, so the shown firstStep-2 means Percentage(firstStep-3).
                unit.Keys.Press(Backlight, Keys.Down, Keys.Down);
                Assert.Equal("Backlight One " + (firstStep - 2), unit.Keys.Shown);
                Assert.True(debugBacklight || unit.Keys.CipLevel(0) == BacklightForm.Percentage(firstStep - 3));

                // The first Escape puts back the step the form opened with, CIP level included;
                // only a second Escape closes the form.
                unit.Keys.Press(Keys.Escape);
                Assert.Equal("Backlight One " + firstStep, unit.Keys.Shown);
                Assert.True(debugBacklight || unit.Keys.CipLevel(0) == BacklightForm.Percentage(firstStep - 1));

                unit.Keys.Press(Keys.Escape);
                Assert.Equal("closed", unit.Keys.Shown);
            }
        }

        [Theory]
        [InlineData(true, 5, 9)]
        [InlineData(false, 20, 20)]
        public void BacklightKeyCyclesToSecondDisplayThenCloses_AndNextOpeningShowsLevelsSet(bool debugBacklight, int firstStep, int secondStep)
        {
            using (var unit = new DisplayUnit(debugBacklight))
            {
                // Backlight moves from the first display to the second, then closes the form.
                // Steps lowered with Down stay set when it closes this way, and the next opening
                // shows them: firstStep-1 after one Down.
                unit.Keys.Press(Backlight, Keys.Down, Backlight);
                Assert.Equal("Backlight Two " + secondStep, unit.Keys.Shown);
                unit.Keys.Press(Keys.Down, Backlight);
                Assert.Equal("closed", unit.Keys.Shown);
                Assert.True(debugBacklight || unit.Keys.CipLevel(0) == BacklightForm.Percentage(firstStep - 2));
                Assert.True(debugBacklight || unit.Keys.CipLevel(1) == BacklightForm.Percentage(secondStep - 2));

                unit.Keys.Press(Backlight);
                Assert.Equal("Backlight One " + (firstStep - 1), unit.Keys.Shown);
                unit.Keys.Press(Backlight);
                Assert.Equal("Backlight Two " + (secondStep - 1), unit.Keys.Shown);
                unit.Keys.Press(Keys.Enter);
                Assert.Equal("closed", unit.Keys.Shown);
            }
        }

        [Fact]
        public void BarIsDrawnOverThePanelWhateverPartOfItIsRepainted()
        {
            // The white marker must sit at the same x whether the whole bar is repainted or only a
            // 10-pixel strip of it, so its place must not depend on the clip rectangle.
            using (var unit = new DisplayUnit(false))
            {
                unit.Keys.Press(Backlight);
                Assert.Equal(unit.Keys.MarkerAfterRepaint(new Rectangle(0, 0, 200, 40)), unit.Keys.MarkerAfterRepaint(new Rectangle(100, 0, 10, 40)));
            }
        }

        /// <summary>
        /// A display unit of its own: an application domain whose configuration sets DebugBacklight, so that
        /// the form's static state (levels read once per display, the simulation) starts afresh.
        /// </summary>
        private sealed class DisplayUnit : IDisposable
        {
            /// <summary>
            /// DebugBacklight is written into a temporary copy of the current config file, and that
            /// copy is given to a new domain. The KeyPad is created inside that domain and used
            /// from here through a proxy.
            /// </summary>
            private readonly AppDomain _domain;
            private readonly string _configFile = Path.GetTempFileName();

            public DisplayUnit(bool debugBacklight)
            {
                XDocument config = XDocument.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
                // Single requires the config to hold exactly one DebugBacklight entry.
                config.Descendants("add").Single(e => (string)e.Attribute("key") == "DebugBacklight").SetAttributeValue("value", debugBacklight);
                config.Save(_configFile);
                var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = _configFile };
                _domain = AppDomain.CreateDomain("DisplayUnit", null, setup);
                Keys = (KeyPad)_domain.CreateInstanceAndUnwrap(typeof(KeyPad).Assembly.FullName, typeof(KeyPad).FullName);
            }

            public KeyPad Keys { get; }

            public void Dispose()
            {
                // Forms are closed inside the domain before it is unloaded, and the temporary
                // config file is removed last.
                Keys.CloseForms();
                AppDomain.Unload(_domain);
                File.Delete(_configFile);
            }
        }

        /// <summary>
        /// The host's key handling inside a display unit's domain, and what the backlight form shows.
        /// </summary>
        private sealed class KeyPad : MarshalByRefObject
        {
            /// <summary>
            /// ServiceKeys lives in the display unit's domain, so the forms it opens and the
            /// backlight state belong to that domain.
            /// </summary>
            private readonly ServiceKeys _serviceKeys = new ServiceKeys();

            public void Press(params Keys[] keys)
            {
                foreach (Keys key in keys)
                {
                    _serviceKeys.ProcessKey(key);
                }
            }

            /// <summary>Title and step of the open backlight form, or "closed".</summary>
            public string Shown
            {
                get
                {
                    BacklightForm form = Application.OpenForms.OfType<BacklightForm>().SingleOrDefault();
                    // Joins the title and the scale value with a space, for example "Backlight One
                    // 5".
                    return form == null ? "closed" : form.Controls["_lblTitle"].Text + " " + form.Controls["_lblScaleValue"].Text;
                }
            }

            /// <summary>Where the level's marker is drawn when a part of the bar is repainted.</summary>
            public int MarkerAfterRepaint(Rectangle clip)
            {
                BacklightForm form = Application.OpenForms.OfType<BacklightForm>().Single();
                Control bar = form.Controls["_pnlBar"];
                // Paints the bar into a black bitmap by calling the form's private paint handler
                // with the given clip, then returns the first column whose top pixel is white;
                // First throws if there is none.
                using (Bitmap bitmap = new Bitmap(bar.Width, bar.Height))
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.Black);
                    typeof(BacklightForm).GetMethod("_pnlBar_Paint", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { bar, new PaintEventArgs(g, clip) });
                    return Enumerable.Range(0, bitmap.Width).First(x => bitmap.GetPixel(x, 0).ToArgb() == Color.White.ToArgb());
                }
            }

            public byte CipLevel(int display)
            {
                // Display 0 reads GetScreenBacklightLevel, and any other number reads
                // GetScreenBacklightLevelDigitalOnly.
                return display == 0 ? HardwareServiceHelper.CipController.GetScreenBacklightLevel() : HardwareServiceHelper.CipController.GetScreenBacklightLevelDigitalOnly();
            }

            public void CloseForms()
            {
                // ToArray copies the list first, because closing a form removes it from
                // Application.OpenForms while the list is being walked.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                {
                    form.Close();
                }
            }
        }
    }
}
