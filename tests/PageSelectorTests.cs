/*
 * Builds the Dialog application inside its shell form, as at start-up, and works the page selector
 * pane through its own buttons and dialogs. Each test starts from reset data. Each checks both the
 * stored page data and the button titles the pane shows afterwards. PageButton finds a page's
 * favourite button by name among buttons sitting two levels inside a DialogPanel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Torrimex.Navsuite.Common.Enumerations;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.UI;
using Xunit;

namespace Torrimex.Navsuite.Applications.Dialog.Tests
{
    /// <summary>
    /// The page selector's jobs from the program's start: the shell window around the Dialog application.
    /// </summary>
    public class PageSelectorTests : IDisposable
    {
        private readonly DialogApplication _application;
        private readonly NavsuiteShellForm _shell;
        private readonly PageSelectorPaneForm _pane;

        public PageSelectorTests()
        {
            TestSupport.ResetData();
            _application = new DialogApplication();
            _shell = new NavsuiteShellForm(_application);
            _pane = _application.PageSelectorPane;
        }

        public void Dispose()
        {
            _shell.Dispose();
            TestSupport.ResetData();
        }

        private MultiButton PageButton(string pageKey)
        {
            // Only a button two parent levels inside a DialogPanel counts, even if other controls
            // share the name; First throws if none does.
            return TestSupport.Find<MultiButton>(_pane).First(b => b.Name == pageKey && b.Parent.Parent is DialogPanel);
        }

        [Fact]
        public void FavouritePageButtonsAreTitledFromThePageDataAndAskTheShellForTheirPage()
        {
            string asked = null;
            // The handler keeps only the last DomainData the pane raised.
            _pane.AddButtonStateChangedEventHandler((sender, e) => asked = e.EventTemplate.DomainData);

            MultiButton button = PageButton("Page05");
            button.Press();

            Assert.Equal("Chart / Sounder", button.Text);
            Assert.Equal("Page|Page05", asked);
            // The shell's page label is the only Label placed directly on the shell form.
            Assert.Equal("Page: Chart / Sounder", TestSupport.Find<Label>(_shell).Single(l => l.Parent == _shell).Text);
        }

        [Fact]
        public void SaveCurrentPageRetitlesThePageShownAndItsButton()
        {
            // Page05 is shown first, so Save Current Page offers its title and saves over that
            // page.
            PageButton("Page05").Press();
            _pane.ApplicationMenu.GetButton("MainPanel", "btnSaveCurrentPage").Press();
            NavNameInputDialog dialog = (NavNameInputDialog)_pane.TopDialog;
            Assert.Equal("Chart / Sounder", dialog.TextBoxValue);

            dialog.TextBoxValue = "Fishing Grounds";
            dialog.DialogMenu.GetButton("MainPanel", "btnSave").Press();

            Assert.False(_pane.HasOpenDialogs);
            Assert.Equal("Fishing Grounds", PageDataController.Instance.GetPageTitle("Page05"));
            // After the rename, the page's applications read back as Charts,Fishing.
            Assert.Equal("Charts,Fishing", PageDataController.Instance.GetAllSettingsForPage("Page05")["Apps"]);
            Assert.Equal("Fishing Grounds", PageButton("Page05").Text);

            // A page not stored yet
            PageDataController.Instance.SavePage("Page19", null, "Anchorage", false, new List<ApplicationType?> { ApplicationType.Charts }, new List<string> { string.Empty });
            Assert.Equal("Anchorage", PageDataController.Instance.GetPageTitle("Page19"));
        }

        [Fact]
        public void EditPagesChangesLayoutApplicationsAndNameOfThePickedPage()
        {
            _pane.ApplicationMenu.GetButton("MainPanel", "btnEditPages").Press();
            PageEditPagesDialog dialog = (PageEditPagesDialog)_pane.TopDialog;
            // Index 2 is Page04, the page the asserts below read.
            dialog.SelectPageButtons[2].Press();
            dialog.DialogMenu.GetButton("MainPanel", "btnNext").Press();
            TestSupport.Find<MultiButton>(dialog).Single(b => b.Name == "Trio").Press();
            dialog.DialogMenu.GetButton("SelectLayoutPanel", "btnNext").Press();

            TestSupport.Find<TextBox>(dialog).Single().Text = "Three Ways";
            ComboBox[] lists = TestSupport.Find<ComboBox>(dialog);
            // The Trio layout shows six lists. Only indexes 2 and 4 are changed here, and the
            // stored Apps and Views below reflect those picks together with the lists left as they
            // were.
            Assert.Equal(6, lists.Length);
            lists[2].SelectedIndex = 3;
            lists[4].SelectedIndex = 1;
            dialog.DialogMenu.GetButton("EditPagePanel", "btnSave").Press();

            var settings = PageDataController.Instance.GetAllSettingsForPage("Page04");
            Assert.Equal("Three Ways", settings["Title"]);
            Assert.Equal("Trio", settings["DisplayType"]);
            Assert.Equal("Charts,Navigation,Surveillance", settings["Apps"]);
            // Views holds one entry per region, and an entry is empty where no view is set.
            Assert.Equal("Ch.Planning,,", settings["Views"]);
            Assert.Equal("Three Ways", PageButton("Page04").Text);
            Assert.Equal("Three Ways", dialog.SelectPageButtons[2].Text);
            Assert.False(_pane.HasOpenDialogs);
        }
    }
}
