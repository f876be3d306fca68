/*
 * Drives the setup tree's controls on their own: a numeric box, a tree with two branches, scroll
 * buttons, a list box and an image select box. Each box is edited as a user would edit it. A first
 * Press opens its editor, the inner TextBox or ComboBox is changed, and a second Press commits the
 * change and raises the box's event. The constructor and Dispose reset the stored data.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.Common.UnitConversion;
using Torrimex.Toolkit.LanguageTranslation;
using Xunit;

namespace Torrimex.Navsuite.Applications.Dialog.Tests
{
    public class SetupTreeTests : IDisposable
    {
        public SetupTreeTests()
        {
            TestSupport.ResetData();
        }

        public void Dispose()
        {
            TestSupport.ResetData();
        }

        /// <summary>
        /// Returns the content that the ContentChanged event carried, or null if the event was not
        /// raised. The handler is removed again so that later calls do not stack handlers.
        /// </summary>
        private static string Type(NavTextBoxBase box, string text)
        {
            string raised = null;
            NavTextboxContentChangedEventHandler handler = (s, e) => raised = e.NewContent;
            box.ContentChanged += handler;
            box.Press();
            TestSupport.Find<TextBox>(box).Single().Text = text;
            box.Press();
            box.ContentChanged -= handler;
            return raised;
        }

        [Fact]
        public void NumericBoxKeepsATypedValueWithinItsLimitsAndDecimals()
        {
            // As SystemSetupDialog.CreateNumericBox makes the waypoint arrival distance in kilometers.
            NavNumericBox box = new NavNumericBox(0.02m, 2, 2, ",") { Content = "0,50" };

            // 1,234 is kept to two decimals, 7 is held at the upper limit 2,00 and 0 at the lower
            // limit 0,02. Text that is not a number raises nothing, and neither does a value equal
            // to the current content, so the content stays 0,02.
            Assert.Equal("1,23", Type(box, "1,234"));
            Assert.Equal("2,00", Type(box, "7"));
            Assert.Equal("0,02", Type(box, "0"));
            Assert.Null(Type(box, "abc"));
            Assert.Null(Type(box, "0,02"));
            Assert.Equal("0,02", box.Content);

            // With the upper limit raised to 10, a typed 7 is kept. Closing the editor without the
            // second Press drops the typed 5.
            box.SetLimits(0, 10);
            Assert.Equal("7,00", Type(box, "7"));
            box.Press();
            TestSupport.Find<TextBox>(box).Single().Text = "5";
            box.CloseEditor();
            Assert.Equal("7,00", box.Content);

            // This box shows no decimals, so 12.7 becomes 13.
            Assert.Equal("13", Type(new NavNumericBox(1, 60, 0, "."), "12.7"));
        }

        [Fact]
        public void BranchExpandsAndCollapsesAndTheScrollButtonsSayWhere()
        {
            NavListBox list = new NavListBox { ListKeyValues = new[,] { { "1", "One" } } };
            NavTreeBranch units = new NavTreeBranch { Title = "Units" };
            // The null leaf is not counted: when expanded, the tree shows the Units branch, its
            // two leaves and the System branch.
            units.SetLeaves(new Control[] { list, new NavCheckBox(), null });
            NavTreeBranch system = new NavTreeBranch { Title = "System" };
            system.SetLeaves(new Control[] { new NavTreeButton() });
            NavTree tree = new NavTree();
            tree.SetBranches(new[] { units, system });
            // Every row is 30 high, and leaves are indented by 20 and narrowed by the same amount,
            // which gives the list its bounds of 20, 30, 380, 30.
            tree.BranchSize = new Size(400, 30);
            tree.LeafSize = tree.BranchSize;
            tree.LeafOffset = new Size(20, 0);
            tree.SetBranchSizesAndLocations();
            int rows = 0;
            tree.ConfigurationChanged += (s, e) => rows = e.BranchVisibleRowCount;
            // While collapsed, only the two branches are shown.
            Assert.Equal(2, tree.NumItemsVisible);

            units.Press();
            Assert.True(units.Expanded);
            Assert.Equal(4, rows);
            Assert.Equal(new Rectangle(20, 30, 380, 30), list.Bounds);
            Assert.True(list.Visible);
            // System moves down past the three rows above it to 90, and the tree grows to four
            // rows, 120.
            Assert.Equal(90, system.Top);
            Assert.Equal(120, tree.Height);

            // The list's selection form is opened; collapsing the branch then hides the list and
            // closes that form.
            list.Press();
            units.Press();
            Assert.Equal(2, rows);
            Assert.False(list.Visible);
            Assert.False(list.SelectionFormVisible);
            Assert.Equal(30, system.Top);

            NavScrollButtons scroll = new NavScrollButtons();
            NavScrollButton? clicked = null;
            scroll.ButtonClicked += (s, e) => clicked = e.Button;
            // Clicking the inner PageDown button raises ButtonClicked with that button.
            TestSupport.Find<Button>(scroll).Single(b => b.Name == "PageDown").PerformClick();
            Assert.Equal(NavScrollButton.PageDown, clicked);
        }

        [Fact]
        public void PickedListItemIsRaisedWithItsKey()
        {
            // As SystemSetupDialog.CreateListBox(Type) fills a units list: keys are 1-based positions.
            string[] names = Enum.GetNames(typeof(DistanceUnitsLarge));
            string[,] items = new string[names.Length, 2];
            for (int i = 0; i < names.Length; i++)
            {
                items[i, 0] = (i + 1).ToString();
                items[i, 1] = LT.Get(names[i]);
            }
            NavListBox box = new NavListBox { ListKeyValues = items, Content = LT.Get("NauticalMiles") };
            NavListboxItemSelectedArgs picked = null;
            box.ItemSelected += (s, e) => picked = e;

            // The first Press opens the selection with the current content selected. The second
            // Press raises ItemSelected with the key of index 2, which is expected to cast to
            // Miles.
            box.Press();
            ComboBox selection = TestSupport.Find<ComboBox>(box).Single();
            Assert.True(box.SelectionFormVisible);
            Assert.Equal(LT.Get("NauticalMiles"), selection.SelectedItem);
            selection.SelectedIndex = 2;
            box.Press();
            Assert.Equal(DistanceUnitsLarge.Miles, (DistanceUnitsLarge)Convert.ToInt16(picked.ItemValue));
            Assert.Equal(LT.Get("Miles"), box.Content);
            Assert.False(box.SelectionFormVisible);

            // The list refreshed while open (the data sources) keeps the item picked in it.
            box.Press();
            // Index 0 is picked, and the new list then moves key 1 to index 1 behind a new first
            // item. The raised key is still 1, so the pick follows the item and not its position.
            selection.SelectedIndex = 0;
            box.ListKeyValues = new[,] { { "7777", "None" }, { "1", "Kilometers" } };
            box.UpdateSelectionForm();
            box.Press();
            Assert.Equal("1", picked.ItemValue);

            // The colour set on the box is passed on together with the key of the picked image.
            NavImageSelectBox icons = new NavImageSelectBox { SelectedColor = 3 };
            icons.ImageList = new System.Collections.ArrayList { new object[] { "Waypoint", new Bitmap(4, 4) }, new object[] { "Fish", new Bitmap(4, 4) } };
            ImageSelectedEventArgs image = null;
            icons.ImageSelected += (s, e) => image = e;
            icons.Press();
            TestSupport.Find<ComboBox>(icons).Single().SelectedIndex = 1;
            icons.Press();
            Assert.Equal("Fish", image.SelectedImageKey);
            Assert.Equal(3, image.SelectedColor);
        }
    }
}
