/*
 * Walks the user through three panels that fill the same back panel, shown one at a time by
 * ShowPanel: favourite page buttons, layout buttons built from the caller's keys, names and
 * images, and an edit panel with a name, an instruments-bar check box and an application and view
 * list per pane. A button press only moves a highlight frame and raises PageSelected or
 * LayoutSelected. The dialog moves on only through ShowSelectLayoutPanel, ShowEditPagePanel or
 * ResetPageLists. The pane lists index into the apps array that ShowEditPagePanel stores, so
 * SelectedApps and SelectedViews are read through that array.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Torrimex.Navsuite.Applications;
using Torrimex.Navsuite.Applications.Common;
using Torrimex.Navsuite.Common.Enumerations;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.ImageLoader;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.UI
{
    /// <summary>
    /// Page editor: pick a favourite page, then its layout, then the application and view of each pane,
    /// its name and whether the instruments bar shows. Its menu (DialogPageEdit) moves between the panels.
    /// </summary>
    public class PageEditPagesDialog : NavDialog
    {
        /// <summary>
        /// Height of every edit-panel row and the step between rows: row 0 holds the name, row 1
        /// the check box, and panes start at row 2.
        /// </summary>
        private const int RowHeight = 34;

        /// <summary>
        /// Entries start null and must be filled through SelectPageButtons before
        /// AddButtonsToSelectPagePanel or RefreshTheme reads them.
        /// </summary>
        private readonly MultiButton[] _selectPageButtons = new MultiButton[PageDataController.NumFavourites];
        private readonly Panel _pnlSelectPage = new Panel();
        private readonly Panel _pnlSelectLayout = new Panel();
        private readonly Panel _pnlEditPage = new Panel();
        /// <summary>
        /// The two frames sit behind the selected button, 4 pixels larger on each side, so only a
        /// coloured rim shows around it.
        /// </summary>
        private readonly Panel _pageFrame = new Panel();
        private readonly Panel _layoutFrame = new Panel();
        private readonly TextBox _txtPageName = new TextBox();
        private readonly CheckBox _chkInstrumentsBar = new CheckBox();
        /// <summary>
        /// The two lists run in parallel: index i is pane i in both.
        /// </summary>
        private readonly List<ComboBox> _appLists = new List<ComboBox>();
        private readonly List<ComboBox> _viewLists = new List<ComboBox>();
        /// <summary>
        /// Starts empty so LayoutLayoutButtons and RefreshTheme can run before any layouts exist.
        /// </summary>
        private MultiButton[] _layoutButtons = new MultiButton[0];
        private MultiButton _selectedPage;
        private MultiButton _selectedLayout;
        /// <summary>
        /// A pane's application list index is an index into this array.
        /// </summary>
        private ApplicationViewList[] _apps;
        private string _defaultTitle;

        /// <summary>
        /// Raised when a page button is pressed; DomainData is the page key.
        /// </summary>
        public event MultiChangedEventHandler PageSelected;

        /// <summary>
        /// Raised when a layout button is pressed; DomainData is the layout.
        /// </summary>
        public event MultiChangedEventHandler LayoutSelected;

        public PageEditPagesDialog(string key) : base(key)
        {
            // All three panels fill the back panel on top of each other; visibility decides which
            // one shows.
            foreach (Panel panel in new[] { _pnlSelectPage, _pnlSelectLayout, _pnlEditPage })
            {
                panel.Dock = DockStyle.Fill;
                _backPanel.Controls.Add(panel);
            }
            _pnlSelectPage.Controls.Add(_pageFrame);
            _pnlSelectLayout.Controls.Add(_layoutFrame);
            // Button widths come from the panel width, so they are laid out again on every resize.
            _pnlSelectLayout.Resize += delegate { LayoutLayoutButtons(); };
            _txtPageName.SetBounds(110, 8, 300, RowHeight);
            _chkInstrumentsBar.SetBounds(110, 8 + RowHeight, 300, RowHeight);
            _chkInstrumentsBar.Text = LT.Get("Instruments Bar");
            // The label, text box and check box are the first three controls of the edit panel;
            // ClearPaneLists keeps exactly these by skipping three.
            _pnlEditPage.Controls.Add(new Label { Text = LT.Get("Name"), Bounds = new Rectangle(8, 8, 100, RowHeight) });
            _pnlEditPage.Controls.Add(_txtPageName);
            _pnlEditPage.Controls.Add(_chkInstrumentsBar);
            ShowPanel(_pnlSelectPage);
        }

        public MultiButton[] SelectPageButtons
        {
            get { return _selectPageButtons; }
        }

        /// <summary>
        /// Size of the panel the page buttons are laid out in.
        /// </summary>
        public Size ButtonPanelSize
        {
            get { return _pnlSelectPage.ClientSize; }
        }

        /// <summary>
        /// The title shown while a page is picked.
        /// </summary>
        public string DefaultTitle
        {
            set
            {
                _defaultTitle = value;
                DialogTitle = value;
            }
        }

        public string PageName
        {
            get { return _txtPageName.Text; }
        }

        public bool InstrumentsBarOn
        {
            get { return _chkInstrumentsBar.Checked; }
        }

        /// <summary>
        /// The application chosen for each pane.
        /// </summary>
        public List<ApplicationType?> SelectedApps
        {
            // Each application list is set to index 0 when made, so its index points into _apps;
            // this needs at least one application.
            get { return _appLists.Select(list => (ApplicationType?)_apps[list.SelectedIndex].Type).ToList(); }
        }

        /// <summary>
        /// The view chosen for each pane (empty where the application has no views).
        /// </summary>
        public List<string> SelectedViews
        {
            get
            {
                // A disabled view list has index -1 and gives an empty string; otherwise column 0
                // of the view row is returned, e.g. pane 1 with application 2 and view 1 gives
                // _apps[2].Views[1, 0].
                return _viewLists.Select((list, i) => list.SelectedIndex < 0 ? string.Empty
                    : _apps[_appLists[i].SelectedIndex].Views[list.SelectedIndex, 0]).ToList();
            }
        }

        #region Select page panel
        public void AddButtonsToSelectPagePanel()
        {
            foreach (MultiButton button in _selectPageButtons)
            {
                _pnlSelectPage.Controls.Add(button);
                button.StateChanged += new MultiChangedEventHandler(PageButton_StateChanged);
            }
            // The first page starts selected so its frame shows before anything is pressed.
            _selectedPage = _selectPageButtons[0];
            SetUpSelectionFrames();
        }

        /// <summary>
        /// Puts the selection frames around the selected page and layout buttons.
        /// </summary>
        public void SetUpSelectionFrames()
        {
            if (_selectedPage != null)
            {
                // A button at (10, 10) sized 100 by 80 gets a frame at (6, 6) sized 108 by 88;
                // sending it back keeps the button drawn over it.
                _pageFrame.Bounds = Rectangle.Inflate(_selectedPage.Bounds, 4, 4);
                _pageFrame.SendToBack();
            }
            if (_selectedLayout != null)
            {
                _layoutFrame.Bounds = Rectangle.Inflate(_selectedLayout.Bounds, 4, 4);
                _layoutFrame.SendToBack();
            }
        }

        private void PageButton_StateChanged(object sender, MultiChangedEventArgs e)
        {
            _selectedPage = (MultiButton)sender;
            SetUpSelectionFrames();
            if (PageSelected != null)
            {
                PageSelected(sender, e);
            }
        }
        #endregion

        #region Select layout panel
        public void SetupSelectLayoutPanelControls(string[] layoutKeys, string[] layoutNames, Image[] layoutImages)
        {
            // layoutNames and layoutImages are read at the same index as layoutKeys, so they must
            // be at least as long.
            _layoutButtons = new MultiButton[layoutKeys.Length];
            for (int i = 0; i < layoutKeys.Length; i++)
            {
                MultiButton button = _layoutButtons[i] = new MultiButton(layoutNames[i]);
                button.Name = layoutKeys[i];
                // ShowSelectLayoutPanel matches this key against DisplayType names, so keys must
                // be those names for a frame to appear.
                button.DomainData = layoutKeys[i];
                button.AdditionalImage = layoutImages[i];
                button.ButtonTextPosition = new Point(-1, 4);
                button.StateChanged += new MultiChangedEventHandler(LayoutButton_StateChanged);
                _pnlSelectLayout.Controls.Add(button);
            }
            LayoutLayoutButtons();
        }

        public void ShowSelectLayoutPanel(DisplayType layout)
        {
            ShowPanel(_pnlSelectLayout);
            // Where no key matches, the selection is null and the layout frame keeps its old
            // place.
            _selectedLayout = _layoutButtons.FirstOrDefault(b => b.DomainData == layout.ToString());
            SetUpSelectionFrames();
        }

        private void LayoutButton_StateChanged(object sender, MultiChangedEventArgs e)
        {
            _selectedLayout = (MultiButton)sender;
            SetUpSelectionFrames();
            if (LayoutSelected != null)
            {
                LayoutSelected(sender, e);
            }
        }

        private void LayoutLayoutButtons()
        {
            // At least one, so the division below is safe with no buttons.
            int count = Math.Max(1, _layoutButtons.Length);
            // For a 640-pixel panel and 4 buttons: (640 - 16) / 4 - 12 = 144 wide, 144 * 3 / 4 +
            // 24 = 132 high, placed at x 14, 170, 326 and 482.
            int width = (_pnlSelectLayout.ClientSize.Width - 16) / count - 12;
            Size size = new Size(Math.Max(1, width), Math.Max(1, width * 3 / 4 + 24));
            for (int i = 0; i < _layoutButtons.Length; i++)
            {
                _layoutButtons[i].Bounds = new Rectangle(new Point(14 + i * (width + 12), 24), size);
                _layoutButtons[i].AdditionalImageTopLeft = new Point(6, 24);
                // The image leaves 6 pixels at each side and the bottom and 24 at the top: 132 by
                // 102 for a 144 by 132 button.
                _layoutButtons[i].AdditionalImageSize = new Size(size.Width - 12, size.Height - 30);
            }
            // The selected button may have moved, so its frame is placed again.
            SetUpSelectionFrames();
        }
        #endregion

        #region Edit page panel
        /// <summary>
        /// Shows the edit panel with the page's own settings.
        /// </summary>
        public void ShowEditPagePanel(Dictionary<string, string> pageSettings, ApplicationViewList[] apps)
        {
            // Builds the default pane lists first, then overwrites them with the saved settings;
            // each key read here must be present.
            ShowEditPagePanel((DisplayType)Enum.Parse(typeof(DisplayType), pageSettings["DisplayType"]), pageSettings["Title"], apps);
            _chkInstrumentsBar.Checked = bool.Parse(pageSettings["InstrumentsBarOn"]);
            // Apps and Views are comma lists with one entry per pane, in pane order.
            string[] paneApps = pageSettings["Apps"].Split(',');
            string[] paneViews = pageSettings["Views"].Split(',');
            // Entries beyond the pane count are ignored; missing ones leave the pane's defaults.
            for (int i = 0; i < _appLists.Count && i < paneApps.Length; i++)
            {
                // An unknown application name leaves the pane on the first application.
                int app = Array.FindIndex(apps, a => a.Type.ToString() == paneApps[i]);
                if (app >= 0)
                {
                    // Setting the index fires FillViewList, so the view list already holds this
                    // application's views when the saved view is matched.
                    _appLists[i].SelectedIndex = app;
                    for (int view = 0; apps[app].Views != null && view < apps[app].Views.GetLength(0); view++)
                    {
                        // If no view matches, the pane keeps the first view that FillViewList
                        // selected.
                        if (i < paneViews.Length && apps[app].Views[view, 0] == paneViews[i])
                        {
                            _viewLists[i].SelectedIndex = view;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows the edit panel for a page in a new layout: one application list per pane.
        /// </summary>
        public void ShowEditPagePanel(DisplayType layout, string pageTitle, ApplicationViewList[] apps)
        {
            // Pane controls of the previous page are removed and disposed before new ones are
            // added.
            ClearPaneLists();
            _apps = apps;
            _txtPageName.Text = pageTitle;
            _chkInstrumentsBar.Checked = false;
            // Only the number of panes of the layout is needed, so an empty size is passed.
            int panes = PageIconController.GetPaneBounds(layout, Size.Empty).Length;
            for (int i = 0; i < panes; i++)
            {
                // Pane 0 sits at 8 + 2 * 34 = 76, below the name and check-box rows.
                int top = 8 + (i + 2) * RowHeight;
                ComboBox appList = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Bounds = new Rectangle(110, top, 220, RowHeight) };
                ComboBox viewList = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Bounds = new Rectangle(340, top, 220, RowHeight) };
                appList.Items.AddRange(apps.Select(a => (object)LT.Get("ApplicationType" + a.Type)).ToArray());
                // The handler is hooked before the index is set, so the view list is filled for
                // the first application; each closure holds its own pane's pair of lists.
                appList.SelectedIndexChanged += delegate { FillViewList(appList, viewList); };
                appList.SelectedIndex = 0;
                _pnlEditPage.Controls.Add(new Label { Text = LT.Get("Pane") + " " + (i + 1), Bounds = new Rectangle(8, top, 100, RowHeight) });
                _pnlEditPage.Controls.Add(appList);
                _pnlEditPage.Controls.Add(viewList);
                _appLists.Add(appList);
                _viewLists.Add(viewList);
            }
            ShowPanel(_pnlEditPage);
        }

        /// <summary>
        /// Empties the pane lists and goes back to picking a page.
        /// </summary>
        public void ResetPageLists()
        {
            ClearPaneLists();
            ShowPanel(_pnlSelectPage);
            DialogTitle = _defaultTitle;
        }

        private void FillViewList(ComboBox appList, ComboBox viewList)
        {
            string[,] views = _apps[appList.SelectedIndex].Views;
            viewList.Items.Clear();
            for (int view = 0; views != null && view < views.GetLength(0); view++)
            {
                // Column 1 is the text shown; column 0 is what SelectedViews and the saved
                // settings use.
                viewList.Items.Add(views[view, 1]);
            }
            // With no views the list stays empty and disabled at index -1, which SelectedViews
            // turns into an empty string.
            viewList.Enabled = viewList.Items.Count > 0;
            if (viewList.Enabled)
            {
                viewList.SelectedIndex = 0;
            }
        }

        private void ClearPaneLists()
        {
            // The controls are copied to an array first because removing them changes the
            // collection being walked.
            foreach (Control control in _pnlEditPage.Controls.Cast<Control>().Skip(3).ToArray())
            {
                _pnlEditPage.Controls.Remove(control);
                control.Dispose();
            }
            _appLists.Clear();
            _viewLists.Clear();
        }
        #endregion

        /// <summary>
        /// Opening the dialog starts with picking a page.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // Only being attached resets the dialog, so every opening starts at page selection
            // with the default title.
            if (Parent != null)
            {
                ResetPageLists();
            }
        }

        protected override void RefreshTheme()
        {
            base.RefreshTheme();
            // The frames take the selection colour; being behind the buttons, they show as a
            // border.
            _pageFrame.BackColor = _layoutFrame.BackColor = _currentTheme.GetColor("SelectionFrameColor");
            foreach (MultiButton button in _selectPageButtons.Concat(_layoutButtons))
            {
                button.CurrentTheme = _currentTheme;
            }
            _pnlEditPage.ForeColor = _currentTheme.GetColor("DialogTextForeColor");
            _pnlEditPage.Font = _currentTheme.GetFont("DialogTextFont");
        }

        private void ShowPanel(Panel panel)
        {
            // Exactly one panel is visible at a time.
            _pnlSelectPage.Visible = panel == _pnlSelectPage;
            _pnlSelectLayout.Visible = panel == _pnlSelectLayout;
            _pnlEditPage.Visible = panel == _pnlEditPage;
        }
    }
}
