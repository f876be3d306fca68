/*
 * Drives the application selector and the System Setup dialog through ShellHarness, which starts
 * the program's shell and exposes its pane, its key handling and the last application request the
 * shell received. Each test gets a new harness that is disposed after it, so pane modes, open
 * dialogs and picked units do not carry over. The tests press buttons and send keys as a user
 * would, then read button states, control visibility, edited contents and the stored unit
 * settings.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.Common.UnitConversion;
using Xunit;
using ButtonState = Torrimex.Navsuite.Common.UI.ButtonState;

namespace Torrimex.Navsuite.Applications.Dialog.Tests
{
    /// <summary>
    /// The application selector's jobs and System Setup's units, from the program's start.
    /// </summary>
    public class AppSelectorTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance of the class per test, so each test gets its own harness.
        /// </summary>
        private readonly ShellHarness _program = new ShellHarness();

        public void Dispose()
        {
            _program.Dispose();
        }

        private MultiButton Application(string text)
        {
            // Single throws unless exactly one button that is not inactive has this text, so a
            // deactivated button with the same text cannot be picked by mistake.
            return TestSupport.Find<MultiButton>(_program.Pane).Single(b => b.Name.StartsWith("btnApplication") && b.Text == text && b.State != ButtonState.Inactive);
        }

        [Fact]
        public void ApplicationButtonsComeFromTheMenuDataAndAskTheShellForTheirApplication()
        {
            MultiButton[] buttons = TestSupport.Find<MultiButton>(_program.Pane).Where(b => b.Name.StartsWith("btnApplication")).ToArray();
            // The count of fourteen includes buttons that are shown inactive, such as
            // btnApplication5.
            Assert.Equal(14, buttons.Length);
            Assert.Equal(ButtonState.Inactive, buttons.Single(b => b.Name == "btnApplication5").State);

            Application("Radar").Press();

            // The request names the application and the pane mode; with no mode chosen from the
            // menu, the request says FullPane.
            Assert.Equal("Application: Radar (FullPane)", _program.Request);
        }

        [Fact]
        public void CurrentPaneModeDeactivatesTheApplicationsNotAllowedBesideThePagesOtherPanes()
        {
            MultiButton camera = Application("Camera");
            MultiButton radar = Application("Radar");
            MultiButton settings = Application("Settings");

            // In CurrentPane mode, Settings is inactive while Camera stays active. After Page13 is
            // chosen (PaneKey opens the page selector, and a second PaneKey returns to this pane),
            // Camera turns inactive too and Radar stays active.
            _program.PressMenu("btnCurrentPane");
            Assert.Equal(ButtonState.Inactive, settings.State);
            Assert.Equal(ButtonState.Active, camera.State);
            _program.Key(NavsuiteShellForm.PaneKey);
            TestSupport.Find<MultiButton>(_program.Application.PageSelectorPane).First(b => b.Name == "Page13").Press();
            _program.Key(NavsuiteShellForm.PaneKey);
            Assert.True(_program.Pane.Visible);
            Assert.Equal(ButtonState.Inactive, camera.State);
            Assert.Equal(ButtonState.Active, radar.State);
            radar.Press();
            // Radar pressed now is requested for the current pane only.
            Assert.Equal("Application: Radar (CurrentPane)", _program.Request);
            // A page beside whose other panes the camera is allowed again
            _program.Key(NavsuiteShellForm.PaneKey);
            TestSupport.Find<MultiButton>(_program.Application.PageSelectorPane).First(b => b.Name == "Page02").Press();
            _program.Key(NavsuiteShellForm.PaneKey);
            Assert.Equal(ButtonState.Active, camera.State);

            _program.PressMenu("btnFullPane");
            // Switching back to FullPane leaves Camera active.
            Assert.Equal(ButtonState.Active, camera.State);
        }

        [Fact]
        public void SystemSetupOpensWithBranchesThatExpandCollapseAndScroll_AndReturnClosesIt()
        {
            SystemSetupDialog dialog = _program.OpenSystemSetup();
            NavTreeBranch[] branches = TestSupport.Find<NavTreeBranch>(dialog);
            // The order matters: Units is taken as branches[0] below.
            Assert.Equal(new[] { "Units", "Data Sources", "Navigation", "Chart", "Tracks", "Radar", "Sounder", "AIS", "Entertainment", "Installation", "Vessel Statistics", "System", "Backup/Restore", "Reset To Factory Defaults" },
                branches.Select(b => b.Title).ToArray());

            NavTreeBranch units = branches[0];
            // The first press expands Units and shows its leaves; the second press hides them
            // again.
            units.Press();
            Assert.True(dialog.GetControl("UnitsDepth").Visible);
            // Bottom scrolls by moving the tree's container upward, so that container's Top falls
            // below zero.
            System.Windows.Forms.Control tree = dialog.GetControl("UnitsDepth").Parent.Parent;
            TestSupport.Find<System.Windows.Forms.Button>(dialog).Single(b => b.Name == "Bottom").PerformClick();
            Assert.True(tree.Parent.Top < 0);
            units.Press();
            Assert.False(dialog.GetControl("UnitsDepth").Visible);

            // A number edited with the keys, then a list's choice: the keys reach the shell again after each.
            NavNumericBox draft = _program.Leaf<NavNumericBox>("VesselDraft");
            draft.Press();
            _program.Key(Keys.D6, '6');
            // Key returns false for the Enter that ends the edit, while the Escape after the list
            // pick returns true and closes the dialog. The value is shown with two decimals, 6
            // becoming 6.00.
            Assert.False(_program.Key(Keys.Enter));
            Assert.Equal("6.00", draft.Content);
            ShellHarness.Pick(_program.Leaf<NavListBox>("UnitsSpeed"), "MPH");
            Assert.True(_program.Key(Keys.Escape));
            Assert.False(_program.Pane.HasOpenDialogs);
            Assert.True(_program.Key(NavsuiteShellForm.PaneKey));
            Assert.True(_program.Application.PageSelectorPane.Visible);

            // In every opening, after the scroll buttons (clicked, they take the keyboard focus) move the highlight.
            _program.Key(NavsuiteShellForm.PaneKey);
            // Two openings are checked, so a dialog created afresh behaves as the first one did.
            // Each time, Escape must close it and two PaneKey presses must bring the pane back.
            for (int opening = 0; opening < 2; opening++)
            {
                dialog = _program.OpenSystemSetup();
                ShellHarness.Click(TestSupport.Find<System.Windows.Forms.Button>(dialog).Single(b => b.Name == "PageDown"));
                ShellHarness.Click(TestSupport.Find<System.Windows.Forms.Button>(dialog).Single(b => b.Name == "Bottom"));
                Assert.True(_program.Key(Keys.Escape));
                Assert.False(_program.Pane.HasOpenDialogs);
                Assert.True(_program.Key(NavsuiteShellForm.PaneKey));
                Assert.True(_program.Key(NavsuiteShellForm.PaneKey));
                Assert.True(_program.Pane.Visible);
            }
        }

        [Fact]
        public void UnitsChangeIsStoredAndRescalesTheLeavesThatShowIt()
        {
            SystemSetupDialog dialog = _program.OpenSystemSetup();
            NavNumericBox transducer = _program.Leaf<NavNumericBox>("SounderTransducerDepth");
            // Read in feet before the change; the factor 0.3048 below relies on that unit.
            double feet = double.Parse(transducer.Content, System.Globalization.CultureInfo.InvariantCulture);

            // After Meters is picked, the shared formatter reports Meters, the leaf's title names
            // the unit, and its value is the old figure times 0.3048 to two decimals, so 3.00 feet
            // would show as 0.91.
            ShellHarness.Pick(_program.Leaf<NavListBox>("UnitsDepth"), "Meters");

            Assert.Equal("Meters", NauticalFormatProvider.Instance.GetUnitInfo("Depth").CurrentDisplayUnit);
            Assert.Contains("(Meters)", transducer.Title);
            Assert.Equal(feet * 0.3048, double.Parse(transducer.Content, System.Globalization.CultureInfo.InvariantCulture), 2);
        }
    }
}
