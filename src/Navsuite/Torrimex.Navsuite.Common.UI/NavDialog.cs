using System.Drawing;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// Base class of the dialogs shown over a pane: a key, a title, a soft-key menu of its own that
    /// takes the place of the pane's menu while the dialog is open, and a back panel for its content.
    /// </summary>
    public class NavDialog : UserControl
    {
        /// <summary>
        /// The panel the dialog's content goes on.
        /// </summary>
        protected Panel _backPanel;

        /// <summary>
        /// The region of the dialog free for content (below the title, when there is one).
        /// </summary>
        protected Rectangle _availableRegion;

        protected Theme _currentTheme;

        private readonly string _key;
        private readonly Label _titleLabel;
        private SoftKeyMenu _dialogMenu;
        private DialogManager _dialogManager;

        public NavDialog(string key)
        {
            _key = key;
            Name = key;
            _backPanel = new Panel();
            _titleLabel = new Label();
            _titleLabel.Dock = DockStyle.Top;
            _titleLabel.Height = 36;
            _titleLabel.TextAlign = ContentAlignment.MiddleCenter;
            _titleLabel.Visible = false;
            Controls.Add(_backPanel);
            Controls.Add(_titleLabel);
        }

        /// <summary>
        /// The key the dialog is registered, opened and closed by.
        /// </summary>
        public string Key
        {
            get { return _key; }
        }

        public string DialogTitle
        {
            get { return _titleLabel.Text; }
            set
            {
                _titleLabel.Text = value;
                _titleLabel.Visible = !string.IsNullOrEmpty(value);
                OnResize(System.EventArgs.Empty);
            }
        }

        public SoftKeyMenu DialogMenu
        {
            get { return _dialogMenu; }
            set { _dialogMenu = value; }
        }

        /// <summary>
        /// Asks the pane that shows the dialog to close it or to show a message over it.
        /// </summary>
        public DialogManager DialogManager
        {
            get { return _dialogManager ?? (_dialogManager = new DialogManager(this)); }
        }

        public Theme CurrentTheme
        {
            set
            {
                _currentTheme = value;
                RefreshTheme();
            }
        }

        /// <summary>
        /// Applies the current theme to the dialog and its menu.
        /// </summary>
        protected virtual void RefreshTheme()
        {
            BackColor = _backPanel.BackColor = _currentTheme.GetColor("DialogBackColor");
            _titleLabel.BackColor = _currentTheme.GetColor("DialogTitleBackColor");
            _titleLabel.ForeColor = _currentTheme.GetColor("DialogTitleForeColor");
            _titleLabel.Font = _currentTheme.GetFont("DialogTitleFont");
            if (_dialogMenu != null)
            {
                _dialogMenu.CurrentTheme = _currentTheme;
            }
        }

        /// <summary>
        /// The controls whose children take the focus while the dialog is open.
        /// </summary>
        public Control[] GetFocusableControls()
        {
            return new Control[] { _backPanel, _dialogMenu };
        }

        public IFocusPolicy GetFocusPolicy()
        {
            return new FocusPolicy2D();
        }

        /// <summary>
        /// Puts the focus on the dialog's menu.
        /// </summary>
        public void InitFocus(FocusManager focusManager)
        {
            if (_dialogMenu != null && _dialogMenu.CurrentPanel != null)
            {
                _dialogMenu.CurrentPanel.SetFocus();
            }
        }

        /// <summary>
        /// The pane that shows the dialog, which holds the keypad focus.
        /// </summary>
        public IFocusManagerProvider FocusManagerProvider
        {
            get
            {
                Control control = Parent;
                while (control != null && !(control is IFocusManagerProvider))
                {
                    control = control.Parent;
                }
                return (IFocusManagerProvider)control;
            }
        }

        /// <summary>
        /// Lays the content out anew when the region free for it changes; the back panel fills the region
        /// when this is called.
        /// </summary>
        protected virtual void DialogRegionChanged()
        {
        }

        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            int top = _titleLabel.Visible ? _titleLabel.Height : 0;
            _availableRegion = new Rectangle(0, top, ClientSize.Width, System.Math.Max(0, ClientSize.Height - top));
            _backPanel.Bounds = _availableRegion;
            DialogRegionChanged();
        }
    }
}
