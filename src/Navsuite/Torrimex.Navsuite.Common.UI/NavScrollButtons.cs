using System;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// Which scroll button was pressed.
    /// </summary>
    public enum NavScrollButton
    {
        Top,
        PageUp,
        Up,
        Down,
        PageDown,
        Bottom
    }

    /// <summary>
    /// Column of scroll buttons (top, page up, up, down, page down, bottom) shown beside a scrolling
    /// dialog when a mouse is connected; a click raises ButtonClicked with the button.
    /// </summary>
    public class NavScrollButtons : UserControl, IHasTheme
    {
        private static readonly string[] Glyphs = { "\u2912", "\u25B2\u25B2", "\u25B2", "\u25BC", "\u25BC\u25BC", "\u2913" };

        private readonly Button[] _buttons = new Button[Glyphs.Length];

        /// <summary>
        /// Raised with the button clicked.
        /// </summary>
        public event NavScrollButtonClickedDelegate ButtonClicked;

        public NavScrollButtons()
        {
            for (int i = 0; i < _buttons.Length; i++)
            {
                NavScrollButton which = (NavScrollButton)i;
                Button button = _buttons[i] = new Button();
                button.Text = Glyphs[i];
                button.Name = which.ToString();
                button.TabStop = false;
                button.FlatStyle = FlatStyle.Flat;
                button.Click += delegate
                {
                    if (ButtonClicked != null)
                    {
                        ButtonClicked(this, new NavScrollButtonClickedEventArgs(which));
                    }
                };
            }
            Controls.AddRange(_buttons);
        }

        public Theme CurrentTheme
        {
            set
            {
                BackColor = value.GetColor("DialogBackColor");
                foreach (Button button in _buttons)
                {
                    button.BackColor = value.GetColor("DialogTitleBackColor");
                    button.ForeColor = value.GetColor("BtnTextColorDefaultActive");
                    button.Font = value.GetFont("BtnTextFontMainDefault");
                }
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int height = Height / _buttons.Length;
            for (int i = 0; i < _buttons.Length; i++)
            {
                _buttons[i].SetBounds(0, i * height, Width, height);
            }
        }
    }
}
