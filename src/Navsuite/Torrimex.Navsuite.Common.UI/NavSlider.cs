using System;
using System.Globalization;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// Slider over a range of values (e.g. the volume): a title, a track bar moved by the keys or the
    /// pointer in small and large steps, and optionally the value with its units. Each move raises
    /// <see cref="ValueChangedSlide"/>.
    /// </summary>
    public class NavSlider : UserControl
    {
        private readonly Label _lblTitle = new Label();
        private readonly Label _lblValue = new Label();
        private readonly TrackBar _trackBar = new TrackBar();
        private readonly float _scale;
        private readonly int _decimals;
        private readonly string _units;
        private Theme _currentTheme;
        private bool _useThemeSize = true;

        /// <summary>
        /// Raised when the slider moves, with its new value.
        /// </summary>
        public event ValueChangedEventHandler ValueChangedSlide;

        /// <param name="value">The value it starts at.</param>
        /// <param name="minimum">The lowest value.</param>
        /// <param name="maximum">The highest value.</param>
        /// <param name="decimals">Decimal places of the values.</param>
        /// <param name="largeStep">Step of Page Up/Down and of a click beside the thumb.</param>
        /// <param name="smallStep">Step of the arrow keys.</param>
        /// <param name="tickStep">Distance between the ticks.</param>
        /// <param name="units">Units shown after the value.</param>
        /// <param name="theme">The theme.</param>
        /// <param name="vertical">The slider moves up and down.</param>
        /// <param name="showValue">The value is shown under the slider.</param>
        public NavSlider(float value, float minimum, float maximum, int decimals, float largeStep, float smallStep, float tickStep, string units, Theme theme, bool vertical, bool showValue)
        {
            _scale = (float)Math.Pow(10, decimals);
            _decimals = decimals;
            _units = units;
            _trackBar.Orientation = vertical ? Orientation.Vertical : Orientation.Horizontal;
            _trackBar.Minimum = ToTicks(minimum);
            _trackBar.Maximum = ToTicks(maximum);
            _trackBar.Value = ToTicks(Math.Max(minimum, Math.Min(maximum, value)));
            _trackBar.LargeChange = ToTicks(largeStep);
            _trackBar.SmallChange = ToTicks(smallStep);
            _trackBar.TickFrequency = ToTicks(tickStep);
            _trackBar.Dock = DockStyle.Fill;
            _trackBar.ValueChanged += TrackBarValueChanged;
            _lblTitle.Dock = DockStyle.Top;
            _lblValue.Dock = DockStyle.Bottom;
            _lblValue.Visible = showValue;
            Controls.Add(_trackBar);
            Controls.Add(_lblValue);
            Controls.Add(_lblTitle);
            ShowValue();
            CurrentTheme = theme;
        }

        /// <summary>
        /// The title shown above the slider.
        /// </summary>
        public string Title
        {
            set { _lblTitle.Text = value; }
        }

        /// <summary>
        /// The slider takes the theme's size; otherwise its container sizes it.
        /// </summary>
        public bool UseThemeSize
        {
            set
            {
                _useThemeSize = value;
                RefreshTheme();
            }
        }

        /// <summary>
        /// The theme of the slider.
        /// </summary>
        public Theme CurrentTheme
        {
            set
            {
                _currentTheme = value;
                RefreshTheme();
            }
        }

        private int ToTicks(float value)
        {
            return (int)Math.Round(value * _scale);
        }

        private float Value
        {
            get { return _trackBar.Value / _scale; }
        }

        private void ShowValue()
        {
            _lblValue.Text = Value.ToString("F" + _decimals, CultureInfo.CurrentCulture) + " " + _units;
        }

        private void TrackBarValueChanged(object sender, EventArgs e)
        {
            ShowValue();
            if (ValueChangedSlide != null)
            {
                ValueChangedSlide(this, new ValueChangedEventArgs(Value));
            }
        }

        private void RefreshTheme()
        {
            if (_currentTheme == null)
            {
                return;
            }
            BackColor = _trackBar.BackColor = _currentTheme.GetColor("DialogBackColor");
            _lblTitle.ForeColor = _lblValue.ForeColor = _currentTheme.GetColor("DialogTitleForeColor");
            _lblTitle.Font = _lblValue.Font = _currentTheme.GetFont("DialogTextFont");
            if (_useThemeSize)
            {
                Size = _currentTheme.GetSize(ThemeSize.Large);
            }
        }
    }
}
