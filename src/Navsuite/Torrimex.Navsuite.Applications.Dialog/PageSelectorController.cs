/*
 * Controls the page selector pane's Edit Pages and Save Current Page dialogs. SetUpDialogs builds
 * both dialogs with their menus, lays out the page buttons, fills the layout panel with one name
 * and background image per display type, and subscribes to page and layout selection. The
 * selection handlers update _selectedPageID and _selectedLayout, which the menu handlers then use.
 * Changes flow from choosing a page, to choosing a layout, to editing the page, and
 * SaveChangesToPage stores the page data and a generated icon. GetApps supplies the application
 * and view choices offered while editing.
 */
using System.Collections.Generic;

using Torrimex.Navsuite.Applications.Common;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Common.Enumerations;
using Torrimex.Navsuite.UI;
using Torrimex.Navsuite.ImageLoader;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.Applications.Dialog
{
    /// <summary>
    /// Application Controller.
    /// Section name: {ApplicationName}ApplicationController
    /// </summary>
    public sealed class PageSelectorController : ControllerBase
    {
        /// <summary>
        /// Same pane object as the base _pane, kept under its concrete type to reach
        /// page-selector-specific members.
        /// </summary>
        private PageSelectorPaneForm _paneLocal;

        /// <summary>
        /// Format pattern appended to the image base path; for key "Split" it yields the base path
        /// followed by ".PageBackgrounds.Split.bmp".
        /// </summary>
        private const string LAYOUT_BACKGROUNDS_PATH = ".PageBackgrounds.{0}.bmp";

        // Page selector dialog
        private PageEditPagesDialog _editPagesDialog;

        // Save current page confirmation dialog
        private NavNameInputDialog _saveCurrentPageConfirmDialog;

        // Holds page to edit
        private string _selectedPageID;
        /// <summary>
        /// Layout currently chosen in the dialog; it can differ from the page's stored layout until
        /// the page is saved.
        /// </summary>
        private DisplayType _selectedLayout;
        /// <summary>
        /// Read once at construction, so later changes to the setting do not affect the images
        /// already loaded.
        /// </summary>
        private string _imagePathBase;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pane" type="NavPaneForm">
        /// <para>
        /// The form this Controller is controlling.
        /// </para>
        /// </param>
        public PageSelectorController(PageSelectorPaneForm pane, DialogApplication app)
        {
            // Both fields hold the same pane; _pane serves base-class calls and _paneLocal serves
            // the pane's own methods.
            _pane = pane;
            _paneLocal = pane;
            _imagePathBase = AppSettingsHelper.ImageResourceBasePath;
        }

        #region Set Up Menus and Dialogs
        public override void SetUpApplicationMenu(MenuController menuController)
        {
            // Builds the Tools menu from delegates supplied by the pane itself.
            _pane.ApplicationMenu = menuController.GetMenu(ApplicationMenu.Tools, _paneLocal.GetApplicationMenuDelegates());
        }

        public override void SetUpDialogs(MenuController menuController)
        {
            // Save Current Page Confirmation Dialog
            _saveCurrentPageConfirmDialog = new NavNameInputDialog("_saveCurrentPageConfirmDialog");
            // The handler list order (save, then close) is the order handed to the menu builder.
            _saveCurrentPageConfirmDialog.DialogMenu = menuController.GetMenu(ApplicationDialogMenu.DialogSavePageConfirm, GetSavePageConfirmMenuDelegates(), _saveCurrentPageConfirmDialog.Key);
            _saveCurrentPageConfirmDialog.DialogTitle = LT.Get("_dialogTitleSavePageConfirm");
            _pane.RegisterDialog(_saveCurrentPageConfirmDialog);

            // Edit Pages Dialog
            _editPagesDialog = new PageEditPagesDialog("_editPagesDialog");
            _editPagesDialog.DialogMenu = menuController.GetMenu(ApplicationDialogMenu.DialogPageEdit, GetEditPagesMenuDelegates(), _editPagesDialog.Key);
            _editPagesDialog.DefaultTitle = LT.Get("_dialogTitleEditPagesSelectPage");

            // The button layout and selection frames depend on the dialog's size, so they are
            // rebuilt on every resize.
            _editPagesDialog.Resize += new System.EventHandler(_editPagesDialog_Resize);

            // Select main page buttons
            _paneLocal.SetUpFavoritesButtons(_editPagesDialog.SelectPageButtons, false);
            
            // Set selected page to the first page
            _selectedPageID = _editPagesDialog.SelectPageButtons[0].DomainData;

            // Set up page layout panel
            string[] arrLayoutKeys = new string[] { DisplayType.Weed.ToString(),
                                                    DisplayType.Stack2.ToString(),
                                                    DisplayType.Stack3.ToString(),
                                                    DisplayType.Split.ToString(),
                                                    DisplayType.Trio.ToString() };
            // Display names are translated using the enum names as keys, keeping each name aligned
            // by index with its key and image.
            string[] arrLayoutNames = new string[] { LT.Get(arrLayoutKeys[0]),
                                                     LT.Get(arrLayoutKeys[1]),
                                                     LT.Get(arrLayoutKeys[2]),
                                                     LT.Get(arrLayoutKeys[3]),
                                                     LT.Get(arrLayoutKeys[4]) };
            
            // Keys, names and images are parallel arrays of five entries; each image path is
            // formed from the same key, for example Trio gives a path ending
            // ".PageBackgrounds.Trio.bmp".
            _editPagesDialog.SetupSelectLayoutPanelControls(
                arrLayoutKeys,
                arrLayoutNames,
                new System.Drawing.Image[] { IL.GetBitmap(string.Format(_imagePathBase + LAYOUT_BACKGROUNDS_PATH, arrLayoutKeys[0])),
                                             IL.GetBitmap(string.Format(_imagePathBase + LAYOUT_BACKGROUNDS_PATH, arrLayoutKeys[1])),
                                             IL.GetBitmap(string.Format(_imagePathBase + LAYOUT_BACKGROUNDS_PATH, arrLayoutKeys[2])),
                                             IL.GetBitmap(string.Format(_imagePathBase + LAYOUT_BACKGROUNDS_PATH, arrLayoutKeys[3])),
                                             IL.GetBitmap(string.Format(_imagePathBase + LAYOUT_BACKGROUNDS_PATH, arrLayoutKeys[4])) });

            // Registration comes first; layout and frames are then computed from the button panel
            // size, and the buttons are added only after their positions are set.
            _pane.RegisterDialog(_editPagesDialog);
            _paneLocal.SetButtonLayout(_editPagesDialog.ButtonPanelSize, _editPagesDialog.SelectPageButtons, 0, false);
            _editPagesDialog.SetUpSelectionFrames();
            _editPagesDialog.AddButtonsToSelectPagePanel();

            // These subscriptions keep _selectedPageID and _selectedLayout in step with the user's
            // choices.
            _editPagesDialog.PageSelected += new MultiChangedEventHandler(_editPagesDialog_PageSelected);
            _editPagesDialog.LayoutSelected += new MultiChangedEventHandler(_editPagesDialog_LayoutSelected);
        }

        /// <summary>
        /// Handler order is close, select layout, edit page, save; reordering changes which handler
        /// is bound at each position in the menu.
        /// </summary>
        private System.Collections.ArrayList GetEditPagesMenuDelegates()
        {
            System.Collections.ArrayList delegates = new System.Collections.ArrayList();
            delegates.Add(new MultiChangedEventHandler(PaneCloseDialog));
            delegates.Add(new MultiChangedEventHandler(GoToSelectLayoutPanel));
            delegates.Add(new MultiChangedEventHandler(GoToEditPagePanel));
            delegates.Add(new MultiChangedEventHandler(SaveChangesToPage));
            return delegates;
        }

        /// <summary>
        /// Handler order is save, then close.
        /// </summary>
        private System.Collections.ArrayList GetSavePageConfirmMenuDelegates()
        {
            System.Collections.ArrayList delegates = new System.Collections.ArrayList();
            delegates.Add(new MultiChangedEventHandler(SaveCurrentPage));
            delegates.Add(new MultiChangedEventHandler(PaneCloseDialog));
            return delegates;
        }
        #endregion

        #region Menu Button Methods
        /// <summary>
        /// Reloads the selected page's stored DisplayType and overwrites _selectedLayout, so
        /// entering this panel discards any earlier unsaved layout choice.
        /// </summary>
        private void GoToSelectLayoutPanel(object sender, MultiChangedEventArgs e)
        {
            // Goto edit pages dialog, select layout panel
            _editPagesDialog.DialogMenu.SetCurrentPanel("SelectLayoutPanel");
            Dictionary<string, string> dicPageSettings = PageDataController.Instance.GetAllSettingsForPage(_selectedPageID);
            _selectedLayout = (DisplayType)System.Enum.Parse(typeof(DisplayType), dicPageSettings["DisplayType"]);
            _editPagesDialog.ShowSelectLayoutPanel(_selectedLayout);
            _editPagesDialog.DialogTitle = LT.Get("_dialogTitleEditPagesSelectLayout");
        }

        /// <summary>
        /// Compares the chosen layout with the stored one. If they are the same, the panel is
        /// filled from the full stored settings; otherwise only the page title is kept. For
        /// example, stored Split with Trio chosen takes the second branch.
        /// </summary>
        private void GoToEditPagePanel(object sender, MultiChangedEventArgs e)
        {
            // Goto edit pages dialog, edit page panel
            _editPagesDialog.DialogMenu.SetCurrentPanel("EditPagePanel");
            Dictionary<string, string> dicPageSettings = PageDataController.Instance.GetAllSettingsForPage(_selectedPageID);
            if(_selectedLayout == (DisplayType)System.Enum.Parse(typeof(DisplayType), dicPageSettings["DisplayType"]))
            {
                // Selected layout has not changed
                _editPagesDialog.ShowEditPagePanel(dicPageSettings, GetApps());
            }
            else
            {
                //Selected layout has changed
                _editPagesDialog.ShowEditPagePanel(_selectedLayout, PageDataController.Instance.GetPageTitle(_selectedPageID), GetApps());
            }
            
            // The title is set after the panel is shown, on both branches.
            _editPagesDialog.DialogTitle = LT.Get("_dialogTitleEditPagesEditPage");
        }

        /// <summary>
        /// Saves the page under the chosen layout, name, instrument bar flag, apps and views; the
        /// icon is then generated from the same layout and apps so that the button image matches
        /// the saved page.
        /// </summary>
        private void SaveChangesToPage(object sender, MultiChangedEventArgs e)
        {
            //Save page data
            PageDataController.Instance.SavePage(_selectedPageID, _selectedLayout, _editPagesDialog.PageName,
                                                 _editPagesDialog.InstrumentsBarOn, _editPagesDialog.SelectedApps,
                                                 _editPagesDialog.SelectedViews);

            //Generate layout background image
            System.Drawing.Bitmap layoutBackground = PageIconController.GenerateIcon(_selectedLayout, _editPagesDialog.SelectedApps);
            // The icon is stored under the page ID, which is how the refreshed page buttons find
            // their images.
            PageIconController.SaveIcon(_selectedPageID, layoutBackground);

            //Close dialog
            _pane.CloseDialog();

            //Update page buttons
            _paneLocal.SetAllButtonsTitlesImages();
            // The dialog's page lists are reset only after the buttons are refreshed, so the next
            // opening reflects the saved data.
            _editPagesDialog.ResetPageLists();
        }
        #endregion

        #region Control Event Handlers
        /// <summary>
        /// Repeats the layout steps from SetUpDialogs so that the buttons fit the new size.
        /// </summary>
        void _editPagesDialog_Resize(object sender, System.EventArgs e)
        {
            // Set the layout of the select map panel
            _paneLocal.SetButtonLayout(_editPagesDialog.ButtonPanelSize, _editPagesDialog.SelectPageButtons, 0, false);
            _editPagesDialog.SetUpSelectionFrames();
        }

        /// <summary>
        /// The pressed page button's DomainData is the page ID.
        /// </summary>
        void _editPagesDialog_PageSelected(object sender, MultiChangedEventArgs e)
        {
            _selectedPageID = e.EventTemplate.DomainData;
        }

        /// <summary>
        /// DomainData must be a DisplayType name; Enum.Parse throws on any other text.
        /// </summary>
        void _editPagesDialog_LayoutSelected(object sender, MultiChangedEventArgs e)
        {
            _selectedLayout = (DisplayType)System.Enum.Parse(typeof(DisplayType), e.EventTemplate.DomainData);
        }

        /// <summary>
        /// Saves the current page under the name typed in the confirmation dialog, then closes the
        /// dialog and refreshes the buttons.
        /// </summary>
        private void SaveCurrentPage(object sender, MultiChangedEventArgs e)
        {
            _paneLocal.SaveCurrentPage(_saveCurrentPageConfirmDialog.TextBoxValue);
            _pane.CloseDialog();
            _paneLocal.SetAllButtonsTitlesImages();
        }

        #endregion

        /// <summary>
        /// Returns eleven application entries. Only Charts lists views, five pairs of key and
        /// translated name; the others pass null.
        /// </summary>
        private ApplicationViewList[] GetApps()
        {
            List<ApplicationViewList> apps = new List<ApplicationViewList>(
            #region Main Apps
            new ApplicationViewList[]
            {
                new ApplicationViewList(ApplicationType.Charts, new string[5,2] {  { "Ch.Planning", LT.Get("Ch.Planning") },
                                                                                     { "Ch.Underway", LT.Get("Ch.Underway") },
                                                                                     { "Ch.Fishing", LT.Get("Ch.Fishing") },
                                                                                     { "Ch.Anchored", LT.Get("Ch.Anchored") },
                                                                                     { "Ch.Unshared", LT.Get("Ch.Unshared") }
                }),
                new ApplicationViewList(ApplicationType.Surveillance, null),
                new ApplicationViewList(ApplicationType.Guidance, null),
                new ApplicationViewList(ApplicationType.Navigation, null),
                new ApplicationViewList(ApplicationType.MultifunctionDisplays, null),
                new ApplicationViewList(ApplicationType.CameraApp, null),
                new ApplicationViewList(ApplicationType.Fishing, null),
                new ApplicationViewList(ApplicationType.CoreSettings, null),
                new ApplicationViewList(ApplicationType.Settings, null),
                new ApplicationViewList(ApplicationType.Media, null),
                new ApplicationViewList(ApplicationType.GPIO, null)
            });
            #endregion
            
            // The PMP product also gets a Management entry, making twelve in all.
            if(AppSettingsHelper.Product == Torrimex.Navsuite.Common.ProductCode.PMP)
            {
                apps.AddRange(new ApplicationViewList[] {new ApplicationViewList(ApplicationType.Management, null)});
            }

            return apps.ToArray();
        }
    }
}
