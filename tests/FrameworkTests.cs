/*
 * Checks the page selector's supporting pieces directly, without a shell. It covers page data and
 * icons surviving a restart of the data cache, the Tools menu binding its delegates to buttons, a
 * pane's stack of dialogs, and arrow-key focus moves. Each test starts and ends with
 * TestSupport.ResetData, so a page saved in one test does not carry into the next. The dialog and
 * focus tests share the nested TestPane, which builds its focus list at construction and exposes
 * its panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Navsuite.Applications.Common;
using Torrimex.Navsuite.Common.Enumerations;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.ImageLoader;
using Torrimex.Navsuite.UI;
using Xunit;

namespace Torrimex.Navsuite.Applications.Dialog.Tests
{
    /// <summary>
    /// The rules the page selector's jobs rest on: page data, menu definitions, dialogs, focus.
    /// </summary>
    public class FrameworkTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for every test, so this reset runs before each one and the
        /// same reset in Dispose runs after it.
        /// </summary>
        public FrameworkTests()
        {
            TestSupport.ResetData();
        }

        public void Dispose()
        {
            TestSupport.ResetData();
        }

        [Fact]
        public void SavedPageAndIconAreReadBackAfterTheDataCacheRestarts()
        {
            // Read before anything is saved; the last two asserts expect this pixel not to be
            // purple here, but purple once Page03's saved icon is read back at the same index.
            Bitmap drawn = PageIconController.GetPageIcons()[1];
            PageDataController.Instance.SavePage("Page03", null, "Harbour", false,
                new List<ApplicationType?> { ApplicationType.Navigation, null }, new List<string> { "", "" });
            PageIconController.SaveIcon("Page03", PageIconController.GenerateIcon(DisplayType.Stack2, new List<ApplicationType?> { ApplicationType.Media }));

            // The reads below come after the restart, so they show what SavePage and SaveIcon kept
            // rather than the values from this run.
            TestSupport.RestartDataCache();

            Dictionary<string, string> settings = PageDataController.Instance.GetAllSettingsForPage("Page03");
            Assert.Equal("Harbour", PageDataController.Instance.GetPageTitles()["Page03"]);
            // The other expected values follow from the SavePage call: false reads back as
            // "False", and the list of Navigation and null reads back as "Navigation," with an
            // empty second entry.
            Assert.Equal("Split", settings["DisplayType"]);
            Assert.Equal("False", settings["InstrumentsBarOn"]);
            Assert.Equal("Navigation,", settings["Apps"]);
            Bitmap saved = PageIconController.GetPageIcons()[1];
            Assert.NotEqual(Color.Purple.ToArgb(), drawn.GetPixel(70, 5).ToArgb());
            Assert.Equal(Color.Purple.ToArgb(), saved.GetPixel(70, 5).ToArgb());
        }

        [Fact]
        public void MenuDefinitionBindsEachDelegateToItsButton()
        {
            List<string> pressed = new List<string>();
            ArrayList delegates = new ArrayList();
            // There are four handlers, and each records its own index and the event's DomainData;
            // position is copied on each pass so that each lambda keeps its own number instead of
            // the shared loop variable.
            for (int i = 0; i < 4; i++)
            {
                int position = i;
                delegates.Add(new MultiChangedEventHandler((sender, e) => pressed.Add(position + ":" + e.EventTemplate.DomainData)));
            }

            SoftKeyMenu menu = new MenuController().GetMenu(ApplicationMenu.Tools, delegates);
            foreach (string name in new[] { "btnReOrderPages", "btnEditPages", "btnSaveCurrentPage", "btnHome" })
            {
                menu.GetButton("MainPanel", name).Press();
            }

            // The delegates are bound in reverse of the button order pressed: btnReOrderPages gets
            // delegate 3 and btnHome gets delegate 0, and only btnHome carries the DomainData
            // Page|Page01.
            Assert.Equal(new[] { "3:", "2:", "1:", "0:Page|Page01" }, pressed);
            // btnHome is looked up on MainPanel above, but on EditPagePanel there is no such
            // button and the lookup gives null.
            Assert.Null(menu.GetButton("EditPagePanel", "btnHome"));
        }

        [Fact]
        public void DialogsOpenOverThePaneWithTheirMenuAndCloseByKeyInTurn()
        {
            TestPane pane = new TestPane();
            SoftKeyMenu applicationMenu = Menu();
            pane.ApplicationMenu = applicationMenu;
            NavDialog first = new NavDialog("first") { DialogMenu = Menu() };
            NavDialog second = new NavDialog("second") { DialogMenu = Menu() };
            pane.RegisterDialog(first);
            pane.RegisterDialog(second);

            // Opening second over first detaches first's menu and puts second's menu two parent
            // levels below the pane.
            pane.OpenDialog("first");
            pane.OpenDialog("second");
            Assert.Same(second, pane.TopDialog);
            Assert.Same(pane, second.DialogMenu.Parent.Parent);
            Assert.Null(first.DialogMenu.Parent);

            // CloseDialog returns the dialog it closed and brings back the menu of the dialog
            // beneath it. Once the stack is empty it restores the application menu, and any
            // further call returns null.
            Assert.Same(second, pane.CloseDialog());
            Assert.Same(pane, first.DialogMenu.Parent.Parent);
            Assert.Same(first, pane.CloseDialog());
            Assert.Same(pane, applicationMenu.Parent.Parent);
            Assert.False(pane.HasOpenDialogs);
            Assert.Null(pane.CloseDialog());
        }

        [Fact]
        public void ArrowKeysMoveTheFocusToTheNearestButtonThatWay()
        {
            TestPane pane = new TestPane();
            MultiButton[] buttons = { new MultiButton("a"), new MultiButton("b"), new MultiButton("c") };
            buttons[0].Bounds = new Rectangle(0, 0, 50, 50);
            buttons[1].Bounds = new Rectangle(100, 0, 50, 50);
            buttons[2].Bounds = new Rectangle(0, 100, 50, 50);
            pane.Panel.Controls.AddRange(buttons);
            // Docking is turned off for the key presses. The layout is an L shape: a at the
            // origin, b 100 pixels to its right and c 100 pixels below a.
            pane.Panel.Dock = DockStyle.None;

            // The first Right lands on a, since nothing has focus yet, and the second moves to b.
            // A third finds nothing further right and leaves b focused, then Left returns to a and
            // Down reaches c.
            pane.PanEvent(Keys.Right);
            IFocusable start = pane.GetFocusManager().GetFocus();
            pane.PanEvent(Keys.Right);
            IFocusable right = pane.GetFocusManager().GetFocus();
            pane.PanEvent(Keys.Right);
            IFocusable stays = pane.GetFocusManager().GetFocus();
            pane.PanEvent(Keys.Left);
            pane.PanEvent(Keys.Down);

            Assert.Same(buttons[0], start);
            Assert.Same(buttons[1], right);
            Assert.Same(buttons[1], stays);
            Assert.Same(buttons[2], pane.GetFocusManager().GetFocus());
        }

        /// <summary>
        /// Gives a menu that has only a MainPanel, which is enough to follow where each menu is
        /// parented.
        /// </summary>
        private static SoftKeyMenu Menu()
        {
            SoftKeyMenu menu = new SoftKeyMenu();
            menu.AddPanel("MainPanel");
            return menu;
        }

        private class TestPane : PaneBaseControl
        {
            public TestPane()
            {
                // Called once here, before any test adds its buttons to the panel.
                SetFocusableControls();
            }

            /// <summary>
            /// Exposes pnlPane so a test can place buttons on it and change its docking.
            /// </summary>
            public Panel Panel
            {
                get { return pnlPane; }
            }
        }
    }
}
