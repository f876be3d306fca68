using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Common.Enumerations;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.Applications.Common
{
    /// <summary>
    /// Base class of the application panes: the pane area (pnlPane), the menu column (pnlMenus) with the
    /// application menu, the dialogs registered with the pane and opened over it by key, the keypad focus
    /// and the theme.
    /// </summary>
    public abstract class PaneBaseControl : UserControl, IFocusManagerProvider
    {
        protected Panel pnlPane = new Panel();
        protected Panel pnlMenus = new Panel();
        protected SoftKeyMenu _ApplicationMenu;
        protected HelpProvider _HelpProvider = new HelpProvider();
        protected FocusManager _PaneFocusManager = new FocusManager();
        protected Theme _currentTheme = Theme.Default;
        protected ApplicationType _applicationType = ApplicationType.CoreSettings;
        protected string _paneSubType;

        private readonly Dictionary<string, NavDialog> _dialogs = new Dictionary<string, NavDialog>();
        private readonly Stack<NavDialog> _openDialogs = new Stack<NavDialog>();
        private bool _borderVisible;

        protected PaneBaseControl()
        {
            pnlPane.Dock = DockStyle.Fill;
            pnlMenus.Dock = DockStyle.Right;
            pnlMenus.Width = 150;
            Controls.Add(pnlPane);
            Controls.Add(pnlMenus);
        }

        /// <summary>
        /// The kind of application the pane shows.
        /// </summary>
        public ApplicationType ApplicationType
        {
            get { return _applicationType; }
        }

        public string PaneSubType
        {
            get { return _paneSubType; }
        }

        /// <summary>
        /// The pane's own soft-key menu, shown in the menu column while no dialog is open.
        /// </summary>
        public SoftKeyMenu ApplicationMenu
        {
            get { return _ApplicationMenu; }
            set
            {
                _ApplicationMenu = value;
                if (_currentTheme != null)
                {
                    value.CurrentTheme = _currentTheme;
                }
                ShowMenu(HasOpenDialogs ? TopDialog.DialogMenu : value);
            }
        }

        public IFocusable PaneLastFocus { get; set; }

        /// <summary>
        /// The position of the pane on its page, given by the shell.
        /// </summary>
        public int PanePosition { get; set; }

        /// <summary>
        /// The area the pane shows its content and dialogs in.
        /// </summary>
        public Control ContentControl
        {
            get { return pnlPane; }
        }

        /// <summary>
        /// Where on the screen the pane's dialogs are shown.
        /// </summary>
        public System.Drawing.Point DialogLocation
        {
            get { return pnlPane.PointToScreen(System.Drawing.Point.Empty); }
        }

        public virtual bool BorderVisible
        {
            get { return _borderVisible; }
            set
            {
                _borderVisible = value;
                BorderStyle = value ? BorderStyle.FixedSingle : BorderStyle.None;
            }
        }

        public bool HasOpenDialogs
        {
            get { return _openDialogs.Count > 0; }
        }

        /// <summary>
        /// The open dialog on top, or null.
        /// </summary>
        public NavDialog TopDialog
        {
            get { return HasOpenDialogs ? _openDialogs.Peek() : null; }
        }

        #region Dialogs
        public void RegisterDialog(NavDialog dialog)
        {
            _dialogs[dialog.Key] = dialog;
        }

        public NavDialog GetNavDialog(string key)
        {
            return _dialogs[key];
        }

        /// <summary>
        /// Shows a registered dialog over the pane, with its menu in place of the pane's menu.
        /// </summary>
        public void OpenDialog(string key)
        {
            NavDialog dialog = _dialogs[key];
            if (_currentTheme != null)
            {
                dialog.CurrentTheme = _currentTheme;
            }
            if (dialog.DialogMenu != null)
            {
                dialog.DialogMenu.SetCurrentPanel(dialog.DialogMenu.FirstPanelName);
            }
            _openDialogs.Push(dialog);
            dialog.Dock = DockStyle.Fill;
            pnlPane.Controls.Add(dialog);
            dialog.BringToFront();
            ShowMenu(dialog.DialogMenu);
            SetFocusableControls();
        }

        /// <summary>
        /// Closes the dialog on top.
        /// </summary>
        /// <returns>The dialog closed, or null when none was open.</returns>
        public NavDialog CloseDialog()
        {
            if (!HasOpenDialogs)
            {
                return null;
            }
            NavDialog dialog = _openDialogs.Pop();
            // The keyboard focus comes back to the pane: a control of the removed dialog would keep the keys.
            bool focused = dialog.ContainsFocus;
            pnlPane.Controls.Remove(dialog);
            ShowMenu(HasOpenDialogs ? TopDialog.DialogMenu : _ApplicationMenu);
            SetFocusableControls();
            if (focused)
            {
                Focus();
            }
            return dialog;
        }

        /// <summary>
        /// A control of the open dialogs, found by its name; null when none has it.
        /// </summary>
        public Control GetControl(string name)
        {
            foreach (NavDialog dialog in _openDialogs)
            {
                Control[] found = dialog.Controls.Find(name, true);
                if (found.Length > 0)
                {
                    return found[0];
                }
            }
            return null;
        }
        #endregion

        #region Messages
        /// <summary>
        /// Key of the message dialogs shown over the pane.
        /// </summary>
        public const string MessageDialogKey = "Message";

        /// <summary>
        /// Shows a message over the pane with up to two buttons in its menu. A button closes it and calls
        /// the response delegate: Confirmed for the top button, not for the bottom one.
        /// </summary>
        /// <param name="message">The text shown.</param>
        /// <param name="title">The dialog's title.</param>
        /// <param name="topButtonText">Text of the top (confirming) button; none when empty.</param>
        /// <param name="bottomButtonText">Text of the bottom button; none when empty.</param>
        /// <param name="response">Called with the answer; may be null.</param>
        /// <param name="showButtons">false: no buttons, the code closes the message; true with no button
        /// text given: a Return button.</param>
        public void ShowMessage(string message, string title, string topButtonText, string bottomButtonText, NavMessageResponseDelegate response = null, bool showButtons = true)
        {
            if (showButtons && string.IsNullOrEmpty(topButtonText) && string.IsNullOrEmpty(bottomButtonText))
            {
                bottomButtonText = LT.Get("Return");
            }
            ShowMessageDialog(new NavMessageDialog(MessageDialogKey, message, false), title,
                showButtons ? topButtonText : null, showButtons ? bottomButtonText : null, response);
        }

        /// <summary>
        /// Shows a question over the pane with OK and Cancel.
        /// </summary>
        public void ShowMessageOkCancel(string message, string title, NavMessageResponseDelegate response)
        {
            ShowMessage(message, title, LT.Get("Ok"), LT.Get("Cancel"), response);
        }

        /// <summary>
        /// Shows a message over the pane with a Return button.
        /// </summary>
        public void ShowMessageReturn(string message, string title)
        {
            ShowMessage(message, title, null, LT.Get("Return"));
        }

        /// <summary>
        /// Shows a long text (a report) over the pane, scrolling, with a Return button.
        /// </summary>
        public void ShowReport(string text, string title)
        {
            ShowMessageDialog(new NavMessageDialog(MessageDialogKey, text, true), title, null, LT.Get("Return"), null);
        }

        /// <summary>
        /// Shows rows of information in a grid over the pane, with a Return button.
        /// </summary>
        public void ShowMessageGrid(List<string[]> rows, string title, Font font, int numColumns, int rowHeight, float[] columnWidths)
        {
            NavScrollingGridDialog grid = new NavScrollingGridDialog(MessageDialogKey);
            grid.GridInitialise(numColumns, rowHeight, columnWidths);
            grid.GridOverrideFont = font;
            for (int i = 0; i < rows.Count; i++)
            {
                grid.GridAddRow(i.ToString(), rows[i], true);
            }
            ShowMessageDialog(grid, title, null, LT.Get("Return"), null);
        }

        private void ShowMessageDialog(NavDialog dialog, string title, string topButtonText, string bottomButtonText, NavMessageResponseDelegate response)
        {
            dialog.DialogTitle = title;
            dialog.DialogMenu = new SoftKeyMenu();
            dialog.DialogMenu.AddPanel("MainPanel");
            AddMessageButton(dialog, "btnTop", topButtonText, true, response);
            AddMessageButton(dialog, "btnBottom", bottomButtonText, false, response);
            RegisterDialog(dialog);
            OpenDialog(dialog.Key);
        }

        private void AddMessageButton(NavDialog dialog, string name, string text, bool confirms, NavMessageResponseDelegate response)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            MultiButton button = new MultiButton(text);
            button.Name = name;
            button.StateChanged += delegate
            {
                if (TopDialog == dialog)
                {
                    CloseDialog();
                }
                dialog.Dispose();
                if (response != null)
                {
                    response(this, new NavMessageResponseEventArgs(confirms, text));
                }
            };
            dialog.DialogMenu.AddButton("MainPanel", button);
        }
        #endregion

        #region Focus
        public FocusManager GetFocusManager()
        {
            return _PaneFocusManager;
        }

        /// <summary>
        /// Moves the keypad focus in the direction of an arrow key.
        /// </summary>
        public void FocusTransfer(Keys keyCode)
        {
            _PaneFocusManager.Move(keyCode);
        }

        /// <summary>
        /// Handles an arrow key given to the pane.
        /// </summary>
        public virtual bool PanEvent(Keys keyCode)
        {
            FocusTransfer(keyCode);
            return true;
        }

        /// <summary>
        /// Sets the controls that take the keypad focus, for the pane or its open dialog.
        /// </summary>
        protected virtual void SetFocusableControls()
        {
            _PaneFocusManager.SetFocusableControls(false, pnlPane, pnlMenus);
        }
        #endregion

        #region Modes
        protected virtual bool MustPreserveView
        {
            get { return true; }
        }

        protected virtual UIMode PaneMode
        {
            get { return SharedLocalModules.SharedModuleManager.UIModeHandler.Mode; }
        }

        public virtual void AppUIModeChanged(UIMode newMode)
        {
        }

        public virtual void ToggleMenuMode()
        {
            pnlMenus.Visible = !pnlMenus.Visible;
        }

        protected virtual MenuIndicatorMode UseMenuIndicator()
        {
            return MenuIndicatorMode.Show;
        }

        /// <summary>
        /// Releases what the pane holds when the application closes.
        /// </summary>
        public virtual void Cleanup()
        {
            foreach (NavDialog dialog in _dialogs.Values)
            {
                dialog.Dispose();
            }
        }
        #endregion

        #region Theme
        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            _currentTheme = Theme.Default;
            RefreshTheme();
            SetFocusableControls();
        }

        /// <summary>
        /// Applies the current theme to the pane, its menu and its open dialogs.
        /// </summary>
        protected virtual void RefreshTheme()
        {
            BackColor = pnlMenus.BackColor = _currentTheme.GetColor("PaneBackColor");
            pnlMenus.Visible = UseMenuIndicator() == MenuIndicatorMode.Show;
            if (_ApplicationMenu != null)
            {
                _ApplicationMenu.CurrentTheme = _currentTheme;
            }
            foreach (NavDialog dialog in _openDialogs)
            {
                dialog.CurrentTheme = _currentTheme;
            }
        }
        #endregion

        private void ShowMenu(SoftKeyMenu menu)
        {
            pnlMenus.Controls.Clear();
            if (menu != null)
            {
                pnlMenus.Controls.Add(menu);
            }
        }
    }
}
