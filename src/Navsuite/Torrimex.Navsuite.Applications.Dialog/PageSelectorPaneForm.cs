/*
 * Shows one button per favourite page and opens the save, edit-pages and page-naming dialogs
 * through the application menu. The constructor creates the buttons and lays them out for the
 * current product. The Lornevia layout is two fixed blocks; other products get a grid. Titles and
 * icons come from PageDataController and the page icon controller. SaveCurrentPage turns the
 * values given through the write-only properties into a saved page and icon, then reloads titles
 * in this pane and the edit dialog. RefreshTheme reapplies the theme and, on Lornevia, redraws
 * labelled frames onto a copy of the background.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Torrimex.Navsuite.Applications.Common;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Common.Enumerations;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.EventMediator;
using Torrimex.Navsuite.UI;

namespace Torrimex.Navsuite.Applications.Dialog
{
    /// <summary>
    /// Pane that lets the user select one of the favourite pages.
    /// </summary>
    public sealed class PageSelectorPaneForm : ButtonMatrixPaneForm
    {
        /// <summary>
        /// SaveCurrentPage reads this from index 0 and stops at the first null, so panes must be
        /// packed from the start; the Panes setter replaces the whole array.
        /// </summary>
        private PaneBaseControl[] _panes = new PaneBaseControl[5];

        /// <summary>
        /// Button i stands for the favourite page whose key ends in the two-digit number i+2.
        /// </summary>
        private MultiButton[] _buttons = new MultiButton[PageDataController.NumFavourites];
        private string _appPageID;
        private string _appPageTitle;
        private DisplayType _appPageLayout;
        private bool _instrumentsBarOn = false;
        /// <summary>
        /// The grid layout uses these for column and row counts and to size _buttonLayout.
        /// </summary>
        private int _maxNumInRow;
        private int _maxNumRows;
        private System.ComponentModel.Container components;

        // Lornevia specific members
        #region Lornevia
        DialogPanel pnlBackground = new DialogPanel();
        DialogPanel pnlButtons = new DialogPanel();
        /// <summary>
        /// Untouched copy of the theme background; DrawFrames clones it for every draw, so frames
        /// are never drawn over an earlier drawing.
        /// </summary>
        private Image _backgroundImageMaster;
        /// <summary>
        /// Built only on Lornevia, by SetupFrames from theme locations, and read by DrawFrames.
        /// </summary>
        private FrameTemplate[] _frames;
        private Font _frameFont;
        #endregion

        public PageSelectorPaneForm()
        {
            // This call is required by the Windows.Forms Form Designer.
            InitializeComponent();

            // This call is required to get the UI thread to say: "Hey - wait a mo. I need to paint the overlay bars too. Dont interfere!" :)
            SetStyle(ControlStyles.UserPaint, true);
            // With user painting and double buffering on, the control does its own painting
            // off-screen, which avoids flicker when the background image changes.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);

            ProductCode pc = AppSettingsHelper.Product;
            if (pc == ProductCode.Lornevia)
            {
                _maxNumInRow = 4;
            }
            else
            {
                _maxNumInRow = 3;
            }
            // Rows are rounded up so a partly filled last row still gets a slot, e.g. 10
            // favourites at 4 per row gives Ceiling(2.5) = 3 rows.
            _maxNumRows = (int)Math.Ceiling((double)PageDataController.NumFavourites / (double)_maxNumInRow);

            pnlBackground.BackColor = Color.SteelBlue;
            pnlBackground.Dock = DockStyle.Fill;
            pnlPane.Controls.Add(pnlBackground);

            pnlButtons.BackColor = Color.Transparent;
            pnlButtons.Dock = DockStyle.Fill;
            pnlButtons.Resize += new EventHandler(pnlButtons_Resize);

            // Indexed [column, row]; only the grid layout fills it, and only for this pane's own
            // buttons.
            _buttonLayout = new MultiButton[_maxNumInRow, _maxNumRows];

            SetUpFavoritesButtons(_buttons, true);
            // This first layout uses the panel's size before docking takes effect;
            // pnlButtons_Resize lays the buttons out again once the docked panel gets its real
            // size.
            SetButtonLayout(pnlButtons.Size, _buttons, 0, true);
            SetLayoutArrayIndices();

            pnlBackground.Controls.Add(pnlButtons);

            EventMediatorFacade.Subscribe(this, true);
        }

        override protected IFocusable GetFirstButton()
        {
            // Keyboard focus starts on the first favourite.
            return _buttons[0];
        }   

        /// <summary>
        /// Set up the favourites buttons
        /// </summary>
        /// <param name="buttons"></param>
        /// <param name="forMainForm"></param>
        public void SetUpFavoritesButtons(MultiButton[] buttons, bool forMainForm)
        {

            for (int i = 0; i < PageDataController.NumFavourites; i++)
            {
                // Key suffix is the index plus two, padded to two digits: i = 0 gives "02", i = 9
                // gives "11".
                string pageKey = PageDataController.PageKey + Convert.ToString(i+2).PadLeft(2, '0');
                MultiButton button = buttons[i] = new MultiButton();
                // Main-form buttons carry "Page|key" as domain data; buttons built for another
                // form carry only the bare key.
                if (forMainForm)
                {
                    // ie use as a regular button
                    button.DomainData = "Page" + "|" + pageKey;
                }
                else
                {
                    // NOT a regular datafield GUI page button
                    // just use the page key
                    button.DomainData = pageKey;
                }
                button.Name = pageKey;
                button.KeyNormalBackgroundImage = "DisplayDialogBtnDefaultActiveUp";
                button.KeyMouseDownBackgroundImage = "DisplayDialogBtnDefaultActiveDown";
                button.KeyMouseHoverBackgroundImage = "DisplayDialogBtnDefaultSelected";
                button.KeyTextColorEnabled = "BtnTextColorDefaultActive";
                button.KeyTextColorDisabled = "BtnTextColorDefaultInactive";
                button.KeyFontMain = "BtnTextFontMainDefault";
                button.KeyFontValue = "BtnTextFontValueDefault";

                // add delegate functions
                if (forMainForm)
                {
                    // Only main-form buttons are wired to events and placed on pnlButtons; for
                    // other buttons the caller must host them.
                    button.StateChanged += new MultiChangedEventHandler(button_StateChanged);
                    pnlButtons.Controls.Add(button);

                    button.HighlightExpired += new EventHandler(ButtonHighlightExpired);
                }
            }
            // Titles and icons are filled in straight away, so new buttons never show empty.
            SetButtonTitlesImages(buttons, forMainForm);
        }
       
        public void SetButtonTitlesImages()
        {
            SetButtonTitlesImages(_buttons, true);
        }

        public void SetButtonTitlesImages(MultiButton[] buttons, bool forMainForm)
        {
            string title;
            string pageKey;
            // Fetched once per call and looked up by page key for each favourite; every favourite
            // key must have an entry.
            System.Collections.IDictionary pageTitles = PageDataController.Instance.GetPageTitles();
            Bitmap[] icons = ImageLoader.PageIconController.GetPageIcons();

            for (int i = 0; i < PageDataController.NumFavourites; i++)
            {
                pageKey = PageDataController.PageKey + Convert.ToString(i + 2).PadLeft(2, '0');
            
                // Only the text before the first '|' is shown, e.g. "Radar|x" becomes "Radar".
                title = pageTitles[pageKey].ToString().Split('|')[0];

                // Null slots are skipped, so a partly built array can be passed.
                if (buttons[i] != null)
                {
                    buttons[i].Text = title;
                    // Icons are matched by position, not by key, so the icon array must follow the
                    // favourites' order.
                    buttons[i].AdditionalImage = (System.Drawing.Image)icons[i];
                }
            }
        }

        public void SetAllButtonsTitlesImages()
        {
            this.SetButtonTitlesImages();
            // Both this pane and the edit dialog's selector buttons are refreshed, so the two show
            // the same titles after a save.
            PageEditPagesDialog editDialog = (PageEditPagesDialog)this.GetNavDialog("_editPagesDialog");                                           
            this.SetButtonTitlesImages(editDialog.SelectPageButtons, false);
        }


        #region Lornevia Layout Code


        private void pnlButtons_Resize(object sender, EventArgs e)
        {
            // The layout is rebuilt from the panel's new size on every resize.
            SetButtonLayout(pnlButtons.Size, _buttons, 0, true);
        }

        /// <summary>
        /// startOffset and forMainForm affect only the grid layout; the Lornevia layout ignores
        /// them.
        /// </summary>
        public void SetButtonLayout(Size panelSize, MultiButton[] buttons, int startOffset, bool forMainForm)
        {
            ProductCode pc = AppSettingsHelper.Product;
            if (pc == ProductCode.Lornevia)
            {
                SetButtonLayoutLornevia(panelSize, buttons, startOffset);
            }
            else
            {
                SetButtonLayoutGrid(panelSize, buttons, startOffset, forMainForm);
            }
        }

        private void SetButtonLayoutLornevia(Size panelSize, MultiButton[] buttons, int startOffset)
        {
            // Each button is a quarter of 80% of the width and half of 35% of 80% of the height.
            // For an 800x600 panel: 160x84, icon 50x50 at (55, 26), text offset 6.
            Size buttoSizeLornevia = new Size((int)(panelSize.Width * 0.8f / 4f), (int)(panelSize.Height * 0.8f * 0.35f / 2f));
            // This sets up the little icons inside the buttons:...
            const float forButtonScaleFactor = 0.6f; // button size * scale factor
            const float forButtonOffsetFactor = 0.32f; // icon from left and top in horiz and vert dimensions
            Size buttonImageSize = new Size((int)(buttoSizeLornevia.Height * forButtonScaleFactor), (int)(buttoSizeLornevia.Height * forButtonScaleFactor));
            Point buttonImagePos = new Point((buttoSizeLornevia.Width - buttonImageSize.Width) / 2, (int)(buttoSizeLornevia.Height * forButtonOffsetFactor));
            int buttonTextVerticalOffset = (int)(buttoSizeLornevia.Height * 0.08f);

            // Then the buttons themselves - one-by-one
            int col_num = 0;
            int row_num = 0;
            // Upper block gaps for three columns, e.g. 800x600: horizGap (800-480)/4 = 80, vertGap
            // (360-252)/4 = 27, block top at 30.
            int horizGap = (panelSize.Width - (buttoSizeLornevia.Width * 3)) / 4;
            int vertGap = (int)((panelSize.Height * 0.6f) - (buttoSizeLornevia.Height * 3)) / 4;
            int blockTop = (int)(panelSize.Height * 0.05f);
            // upper block: three columns of three buttons
            for (int i = 0; i < 9; ++i)
            {
                if (buttons[i] != null)
                {
                    buttons[i].Size = buttoSizeLornevia;
                    buttons[i].AdditionalButtonTextPosition = new System.Drawing.Point((int)(buttons[i].Width * 0.8f), (int)(buttons[i].Height * 0.25f));
                    buttons[i].ButtonTextPosition = new Point(-1, buttonTextVerticalOffset);
                    buttons[i].AdditionalImageSize = buttonImageSize;
                    buttons[i].AdditionalImageTopLeft = buttonImagePos;

                    // Column-major placement, e.g. i = 4 is column 1 row 1: left 80 + 240 = 320,
                    // top 30 + 27 + 111 = 168.
                    buttons[i].Left = horizGap + col_num * (buttoSizeLornevia.Width + horizGap);
                    buttons[i].Top = blockTop + (vertGap+ row_num * (buttoSizeLornevia.Height + vertGap));
                }
                // Rows advance first, so buttons 0 to 2 fill the first column top to bottom before
                // moving right.
                row_num++;
                if (row_num == 3)
                {
                    row_num = 0;
                    col_num++;
                }
            }

            // Lower block sits in the bottom 35% of the panel, e.g. 800x600: horizGap (800-640)/5
            // = 32, vertGap (210-168)/3 = 14, block top at 390.
            horizGap = (panelSize.Width - (buttoSizeLornevia.Width * 4)) / 5;
            vertGap = (int)(panelSize.Height * 0.35f - (buttoSizeLornevia.Height * 2)) / 3;
            blockTop = panelSize.Height - (int)(panelSize.Height*0.35f);
            int numButtonsCoveredSoFar = 9;
            // Buttons 9 to 16 form the lower block, so this layout needs an array of at least 17
            // entries.
            int totalButtons = numButtonsCoveredSoFar + 8;

            // lower block: four columns of two buttons
            col_num = 0;
            row_num = 0;
            for (int i = numButtonsCoveredSoFar; i < totalButtons; ++i)
            {
                if (buttons[i] != null)
                {
                    buttons[i].Size = buttoSizeLornevia;
                    buttons[i].AdditionalButtonTextPosition = new System.Drawing.Point((int)(buttons[i].Width * 0.8f), (int)(buttons[i].Height * 0.25f));
                    buttons[i].ButtonTextPosition = new Point(-1, buttonTextVerticalOffset);
                    buttons[i].AdditionalImageSize = buttonImageSize;
                    buttons[i].AdditionalImageTopLeft = buttonImagePos;

                    buttons[i].Left = horizGap + col_num * (buttoSizeLornevia.Width + horizGap);
                    buttons[i].Top = blockTop + (vertGap+ row_num * (buttoSizeLornevia.Height + vertGap));
                }
                // Two buttons per column here, so the lower block is four columns of two.
                row_num++;
                if (row_num == 2)
                {
                    row_num = 0;
                    col_num++;
                }
            }

            return;
        }

        private void SetupFrames()
        {
            // Without a theme there are no locations to read, and any earlier frames are kept.
            if (_currentTheme == null) return;

            Size frameSize = _currentTheme.GetSize(ThemeSize.ChartFrameSmall);
            // All three frames share the small chart frame size and differ only in the top-left
            // corner the theme gives.
            _frames = new FrameTemplate[3] 
            {
                new FrameTemplate(
                new Rectangle(_currentTheme.GetLocation(ThemeLocation.ChartFrameTopLeft), frameSize),
                "CHART"),

                new FrameTemplate(
                new Rectangle(_currentTheme.GetLocation(ThemeLocation.RadarFrameTopLeft), frameSize),
                "RADAR"),

                new FrameTemplate(
                new Rectangle(_currentTheme.GetLocation(ThemeLocation.EchoFrameTopLeft), frameSize),
                "ECHO")
            };
        }

        private void DrawFrames()
        {
            // The clone becomes the displayed background; RefreshTheme disposes it on the next
            // refresh.
            pnlBackground.BackgroundImage = (Image)_backgroundImageMaster.Clone();

            // Drawing goes into the image itself, so the frames stay part of the panel background.
            using (Graphics g = Graphics.FromImage(pnlBackground.BackgroundImage))
            {
                Pen localPen = new Pen(Color.White);
                Brush localBrush = new SolidBrush(Color.White);
                PointF point = PointF.Empty;
                SizeF labelStringSize;

                foreach (FrameTemplate frame in _frames)
                {
                    g.DrawRectangle(localPen, frame.Outline);

                    labelStringSize = g.MeasureString(frame.LabelText, _frameFont);
                    // The label is centred over the outline and placed 1.5 label heights above it,
                    // e.g. outline X 100, width 200, label width 60 gives X 170.
                    point.X = frame.Outline.X + (frame.Outline.Width - labelStringSize.Width) / 2f;
                    point.Y = frame.Outline.Y - labelStringSize.Height * 1.5f;

                    g.DrawString(frame.LabelText, _frameFont, localBrush, point);
                }

                localPen.Dispose();
                localBrush.Dispose();
            }
        }
        #endregion

        #region NIS Layout Code
        private void SetButtonLayoutGrid(Size panelSize, MultiButton[] buttons, int startOffset, bool forMainForm)
        {
            // Buttons fill 80% of each dimension, and the rest is split into equal gaps, e.g.
            // 600x600, 3 columns, 4 rows: 160x120 buttons, horizGap 30, vertGap 24.
            Size buttoSizeNIS = new Size((int)(panelSize.Width * 0.8f / (float)_maxNumInRow), (int)(panelSize.Height * 0.8f / (float)_maxNumRows));
            int horizGap = (panelSize.Width - (buttoSizeNIS.Width * _maxNumInRow)) / (_maxNumInRow + 1);
            int vertGap = (panelSize.Height - (buttoSizeNIS.Height * _maxNumRows)) / (_maxNumRows + 1);

            // This sets up the little icons inside the buttons:...
            float forButtonScaleFactor = 0.75f;
            float forButtonOffsetFactor = 0.25f;  // icon from left and top in horiz and vert dimensions
            // The icon is 75% of the button height, centred horizontally, 25% down: for 160x120 it
            // is 90x90 at (35, 30).
            Size buttonImageSize = new Size((int)(buttoSizeNIS.Height * forButtonScaleFactor), (int)(buttoSizeNIS.Height * forButtonScaleFactor));
            Point buttonImagePos = new Point((buttoSizeNIS.Width - buttonImageSize.Width) / 2, (int)(buttoSizeNIS.Height * forButtonOffsetFactor));
            int buttonTextVerticalOffset = (int)(buttoSizeNIS.Height* 0.08f);

            // Then the buttons themselves - one-by-one
            int col_num = startOffset;
            int row_num = 0;
            // Placement starts at column startOffset in row 0 and covers NumFavourites minus
            // startOffset buttons, so a non-zero offset shifts every button right and leaves the
            // last ones unplaced.
            for (int i = 0; i < PageDataController.NumFavourites - startOffset; ++i)
            {
                if (buttons[i] != null)
                {
                    buttons[i].Size = buttoSizeNIS;
                    buttons[i].AdditionalButtonTextPosition = new System.Drawing.Point((int)(buttons[i].Width * 0.8f), (int)(buttons[i].Height * 0.25f));
                    buttons[i].ButtonTextPosition = new Point(-1, buttonTextVerticalOffset);
                    buttons[i].AdditionalImageSize = buttonImageSize;
                    buttons[i].AdditionalImageTopLeft = buttonImagePos;

                    // Row-major placement, e.g. i = 4 with 3 columns and offset 0 is column 1 row
                    // 1: left 30 + 190 = 220, top 24 + 144 = 168.
                    buttons[i].Left = horizGap + col_num * (buttoSizeNIS.Width + horizGap);
                    buttons[i].Top = vertGap + (row_num * (buttoSizeNIS.Height + vertGap));

                    if (forMainForm)
                    {
                        // Records this pane's own button at its grid position.
                        _buttonLayout[col_num, row_num] = _buttons[i];
                    }
                }

                col_num++;
                // Columns advance first, so each row fills left to right before the next row
                // starts.
                if (col_num == _maxNumInRow)
                {
                    col_num = 0;
                    row_num++;
                }
            }

            return;
        }

#endregion

        /// <summary>
        /// The delegates come in a fixed order: button press, save dialog, edit pages, reorder
        /// pages.
        /// </summary>
        public override ArrayList GetApplicationMenuDelegates()
        {
            ArrayList arlMenuDelegates = new ArrayList();

            arlMenuDelegates.Add(new MultiChangedEventHandler(button_StateChanged));
            arlMenuDelegates.Add(new MultiChangedEventHandler(ShowSavePageDialog));
            arlMenuDelegates.Add(new MultiChangedEventHandler(GoToSelectPageToEditPanel));
            arlMenuDelegates.Add(new MultiChangedEventHandler(GoToReOrderPagesPanel));

            return arlMenuDelegates;
        }

        private void button_StateChanged(object sender, MultiChangedEventArgs e)
        {
            FireButtonStateChanged(e);
        }

        private void GoToSelectPageToEditPanel(Object sender, MultiChangedEventArgs e)
        {
            OpenDialog("_editPagesDialog");
        }

        private void GoToReOrderPagesPanel(Object sender, MultiChangedEventArgs e)
        {
        }

        private void GoToMainPanel(Object sender, MultiChangedEventArgs e)
        {
            this.ApplicationMenu.SetCurrentPanel("MainPanel");
        }

        /// <summary>
        /// The name box is pre-filled with the current page title before the dialog opens.
        /// </summary>
        private void ShowSavePageDialog(object sender, MultiChangedEventArgs e)
        {
            ((NavNameInputDialog)this.GetNavDialog("_saveCurrentPageConfirmDialog")).TextBoxValue = _appPageTitle;
            OpenDialog("_saveCurrentPageConfirmDialog");
        }

        public void SaveCurrentPage(string newPageTitle)
        {
            // The two lists are parallel: entry n of each describes the same kept pane.
            System.Collections.Generic.List<System.Nullable<Torrimex.Navsuite.Common.Enumerations.ApplicationType>> paneTypes = new System.Collections.Generic.List<System.Nullable<Torrimex.Navsuite.Common.Enumerations.ApplicationType>>();
            System.Collections.Generic.List<string> paneSubTypes = new System.Collections.Generic.List<string>();
            
            for (int i = 0; i < _panes.Length; i++)
            {
                // Panes after the first null are never read.
                if (_panes[i] == null)
                {
                    break;			// no more panes, can stop now
                }
                // ignore the overlay bars -
                if (!(_panes[i].ApplicationType == ApplicationType.OverLay
                    && _panes[i].PaneSubType != null
                    && _panes[i].PaneSubType == "Bar") )
                {
                    // Only overlay panes of subtype "Bar" are left out; a null subtype is stored
                    // as an empty string so the lists stay the same length.
                    paneTypes.Add(_panes[i].ApplicationType);
                    if (_panes[i].PaneSubType == null)
                        paneSubTypes.Add(string.Empty);
                    else
                        paneSubTypes.Add(_panes[i].PaneSubType);         
                }
            }



            //save the current page
            PageDataController.Instance.SavePage(_appPageID, null, newPageTitle, _instrumentsBarOn, paneTypes, paneSubTypes);

            //get the icon and save - ie re generate it.
            System.Drawing.Bitmap icon = ImageLoader.PageIconController.GenerateIcon(_appPageLayout, paneTypes);
            // The icon is rebuilt from the page layout and the kept pane types, then stored under
            // the page ID.
            ImageLoader.PageIconController.SaveIcon(_appPageID, icon);

            //reload these buttons
            this.SetAllButtonsTitlesImages(); 
        }

        /// <summary>
        /// Only the designer container is disposed here; the rest is left to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        protected override void RefreshTheme()
        {
            base.RefreshTheme();

            // The old background is kept so it can be disposed once replaced.
            Image drawnBackground = pnlBackground.BackgroundImage;
            pnlBackground.BackgroundImage = _currentTheme.GetImage("DialogBkgDefault");
            if (_backgroundImageMaster != null)
            {
                // the previous refresh's master, and the background drawn from it on the product that draws one
                _backgroundImageMaster.Dispose();
                // On Lornevia the shown background was DrawFrames' clone, which this form owns;
                // elsewhere it is the theme's own image and is left alone. No master exists on the
                // first refresh.
                if (AppSettingsHelper.Product == ProductCode.Lornevia) drawnBackground.Dispose();
            }
            // A fresh master is cloned from the theme image, so the theme's own image is never
            // drawn on.
            _backgroundImageMaster = (Image)pnlBackground.BackgroundImage.Clone();
            
            _frameFont = _currentTheme.GetFont("BtnTextFontMainDefault");

            // Every button slot must be filled here, which the constructor ensures.
            for (int i = 0; i < _buttons.Length; i++)
            {
                _buttons[i].CurrentTheme = _currentTheme;
            }

            ProductCode pc = AppSettingsHelper.Product;
            if (pc != ProductCode.Lornevia) return;

            // SetupFrames must run first because DrawFrames reads _frames; the font set above is
            // used for the labels.
            SetupFrames();
            DrawFrames();
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.pnlPane.SuspendLayout();
            this.SuspendLayout();
				// 
				// pnlPane
				// 
				this.pnlPane.Name = "pnlPane";
				this.pnlPane.Size = new System.Drawing.Size(592, 624);
				// 
				// pnlMenus
				// 
				this.pnlMenus.Name = "pnlMenus";
				// 
				// PageSelectorPaneForm
				// 
				this.Name = "DisplayDialogPaneForm";
				this._HelpProvider.SetShowHelp(this, false);
				this.pnlPane.ResumeLayout(false);
	
				this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Sets the app page ID and associated page title property. 
        /// </summary>
        public string AppPageID
        {
            // Setting the ID also loads its stored title, so set AppPageTitle afterwards to
            // override it.
            set 
            { 
                _appPageID = value;
                _appPageTitle = PageDataController.Instance.GetPageTitle(_appPageID);
            }
        }

        public string AppPageTitle
        {
            set
            {
                _appPageTitle = value;
            }
        }

        /// <summary>
        /// Set the panes shown on the current page.
        /// </summary>
        public PaneBaseControl[] Panes
        {
            // Replaces the array SaveCurrentPage reads.
            set { _panes = value; }
        }

        public DisplayType AppPageLayout
        {
            set { _appPageLayout = value; }
        }

        /// <summary>
        /// set the instrumentsBar being visible
        /// </summary>
        public bool InstrumentsBarOn
        {
            set { _instrumentsBarOn = value; }
        }
    }

    /// <summary>
    /// One labelled outline drawn on the Lornevia background: the rectangle and the text centred
    /// above it.
    /// </summary>
    internal class FrameTemplate
    {
        public string LabelText;
        public Rectangle Outline;

        public FrameTemplate(Rectangle outline, string labelText)
        {
            Outline = outline;
            LabelText = labelText;
        }
    }
}
