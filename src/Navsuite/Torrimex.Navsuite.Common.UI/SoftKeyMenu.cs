using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// Soft-key menu: named panels of MultiButtons, one panel shown at a time.
    /// </summary>
    public class SoftKeyMenu : UserControl
    {
        private readonly Dictionary<string, SoftKeyMenuPanel> _panels = new Dictionary<string, SoftKeyMenuPanel>();
        private SoftKeyMenuPanel _currentPanel;
        private Theme _currentTheme;

        public SoftKeyMenu()
        {
            Dock = DockStyle.Fill;
            // The pane keeps the keyboard focus it is given: a menu holding it would take the keys with it when replaced.
            SetStyle(ControlStyles.Selectable, false);
        }

        public SoftKeyMenuPanel CurrentPanel
        {
            get { return _currentPanel; }
        }

        public Theme CurrentTheme
        {
            set
            {
                _currentTheme = value;
                BackColor = value.GetColor("MenuBackColor");
                foreach (MultiButton button in _panels.Values.SelectMany(p => p.Buttons))
                {
                    button.CurrentTheme = value;
                }
            }
        }

        /// <summary>
        /// Adds an empty panel; the first panel added is the one shown.
        /// </summary>
        public void AddPanel(string panelName)
        {
            SoftKeyMenuPanel panel = new SoftKeyMenuPanel(panelName);
            _panels[panelName] = panel;
            Controls.Add(panel);
            if (_currentPanel == null)
            {
                _currentPanel = panel;
            }
            else
            {
                panel.Visible = false;
            }
        }

        public void AddButton(string panelName, MultiButton button)
        {
            if (_currentTheme != null)
            {
                button.CurrentTheme = _currentTheme;
            }
            _panels[panelName].AddButton(button);
        }

        public MultiButton GetButton(string panelName, string buttonName)
        {
            SoftKeyMenuPanel panel;
            return _panels.TryGetValue(panelName, out panel) ? panel.Buttons.FirstOrDefault(b => b.Name == buttonName) : null;
        }

        /// <summary>
        /// A button of any panel, by its name.
        /// </summary>
        public MultiButton GetButton(string buttonName)
        {
            return _panels.Values.SelectMany(p => p.Buttons).FirstOrDefault(b => b.Name == buttonName);
        }

        /// <summary>
        /// Shows a panel in place of the current one.
        /// </summary>
        public void SetCurrentPanel(string panelName)
        {
            SoftKeyMenuPanel panel;
            if (!_panels.TryGetValue(panelName, out panel))
            {
                return;
            }
            _currentPanel.Visible = false;
            _currentPanel = panel;
            _currentPanel.Visible = true;
            InitFocus();
        }

        /// <summary>
        /// Gives the focus of the hosting pane to the current panel.
        /// </summary>
        public void InitFocus()
        {
            if (_currentPanel != null)
            {
                _currentPanel.SetFocus();
            }
        }

        /// <summary>
        /// Name of the first panel (the one shown when the menu is opened).
        /// </summary>
        internal string FirstPanelName
        {
            get { return _panels.Keys.First(); }
        }
    }

    /// <summary>
    /// One panel of a soft-key menu: its buttons from top to bottom.
    /// </summary>
    public class SoftKeyMenuPanel : Panel
    {
        private const int Slots = 7;
        private readonly List<MultiButton> _buttons = new List<MultiButton>();

        public SoftKeyMenuPanel(string name)
        {
            Name = name;
            Dock = DockStyle.Fill;
        }

        internal List<MultiButton> Buttons
        {
            get { return _buttons; }
        }

        /// <summary>
        /// The button of this panel that had the focus last.
        /// </summary>
        public IFocusable LastFocus { get; private set; }

        /// <summary>
        /// Gives the focus of the hosting pane to this panel's last focused button, or its first.
        /// </summary>
        public void SetFocus()
        {
            FocusManager focusManager = GetFocusManager();
            if (focusManager != null)
            {
                IFocusable focus = focusManager.SetFocus(LastFocus ?? _buttons.FirstOrDefault());
                if (_buttons.Contains(focus as MultiButton))
                {
                    LastFocus = focus;
                }
            }
        }

        internal void AddButton(MultiButton button)
        {
            _buttons.Add(button);
            Controls.Add(button);
            LayoutButtons();
        }

        protected override void OnResize(System.EventArgs eventargs)
        {
            base.OnResize(eventargs);
            LayoutButtons();
        }

        private void LayoutButtons()
        {
            int height = ClientSize.Height / Slots;
            for (int i = 0; i < _buttons.Count; i++)
            {
                if (!_buttons[i].HasManualLocation)
                {
                    _buttons[i].SetBounds(2, i * height + 2, ClientSize.Width - 4, height - 4);
                }
            }
        }

        private FocusManager GetFocusManager()
        {
            for (Control control = Parent; control != null; control = control.Parent)
            {
                if (control is IFocusManagerProvider)
                {
                    return ((IFocusManagerProvider)control).GetFocusManager();
                }
            }
            return null;
        }
    }
}
