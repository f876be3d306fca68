using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// The two special kinds of MultiButton. A button with children stands for one of them at a time
    /// (e.g. On and Off): a press selects the next child and hands on its DomainData. A slider button
    /// opens a slider on a press: moving it raises ValueChanged, OK saves (StateChanged), Cancel raises
    /// SliderCancelled, and a slider left alone closes by itself (SliderAutoClosed), keeping its value.
    /// </summary>
    public partial class MultiButton
    {
        private const int SliderAutoCloseMilliseconds = 10000;

        private readonly List<string> _childDomainData = new List<string>();
        private int _currentSelectedChildIndex;
        private bool _showsChildValue;
        private bool _isSlider;
        private float _sliderMinimum;
        private float _sliderMaximum;
        private float _sliderValue;

        /// <summary>
        /// Raised when the slider of a slider button opens.
        /// </summary>
        public event MultiClickedEventHandler SliderClicked;

        /// <summary>
        /// Raised when the slider is moved.
        /// </summary>
        public event ValueChangedEventHandler ValueChanged;

        /// <summary>
        /// Raised when the slider is cancelled.
        /// </summary>
        public event EventHandler SliderCancelled;

        /// <summary>
        /// Raised when the slider closes by itself after it was left alone.
        /// </summary>
        public event EventHandler SliderAutoClosed;

        /// <summary>
        /// Adds a child: a value the button can stand for.
        /// </summary>
        public void AddChild(string domainData)
        {
            _childDomainData.Add(domainData);
            if (_childDomainData.Count == 1)
            {
                CurrentSelectedChildIndex = 0;
            }
        }

        /// <summary>
        /// The child the button stands for; its DomainData becomes the button's.
        /// </summary>
        public int CurrentSelectedChildIndex
        {
            get { return _currentSelectedChildIndex; }
            set
            {
                _currentSelectedChildIndex = value;
                DomainData = _childDomainData[value];
            }
        }

        /// <summary>
        /// Shows an On/Off button (children On, Off) as on or off, its value "Yes" or "No".
        /// </summary>
        public static void SetOnOff(MultiButton button, bool on)
        {
            button.CurrentSelectedChildIndex = on ? 0 : 1;
            button.AdditionalButtonText = LT.Get(on ? "Yes" : "No");
        }

        /// <summary>
        /// Shows a value button as standing for the child of the given DomainData, its value that child's text;
        /// from then on a press shows the next child's text.
        /// </summary>
        public static void SetValue(MultiButton button, string value)
        {
            button.CurrentSelectedChildIndex = button._childDomainData.IndexOf(value);
            button.AdditionalButtonText = LT.Get(value);
            button._showsChildValue = true;
        }

        /// <summary>
        /// Makes the button a slider button over a range of values.
        /// </summary>
        public void SetSliderRange(float minimum, float maximum)
        {
            _isSlider = true;
            _sliderMinimum = minimum;
            _sliderMaximum = maximum;
            SliderValue = _sliderValue;
        }

        /// <summary>
        /// The value of the slider, kept within its range.
        /// </summary>
        public float SliderValue
        {
            get { return _sliderValue; }
            set { _sliderValue = Math.Max(_sliderMinimum, Math.Min(_sliderMaximum, value)); }
        }

        /// <summary>
        /// A slider button opens its slider; a button with children moves on to the next child (a value
        /// button shows its text).
        /// </summary>
        /// <returns>true when the press was taken (no StateChanged).</returns>
        private bool PressSliderOrChild()
        {
            if (_isSlider)
            {
                new SliderPopup(this).Show();
                if (SliderClicked != null)
                {
                    SliderClicked(this, EventArgs.Empty);
                }
                return true;
            }
            if (_childDomainData.Count > 0)
            {
                CurrentSelectedChildIndex = (_currentSelectedChildIndex + 1) % _childDomainData.Count;
                if (_showsChildValue)
                {
                    AdditionalButtonText = LT.Get(DomainData);
                }
            }
            return false;
        }

        private void SliderMoved(float value)
        {
            SliderValue = value;
            if (ValueChanged != null)
            {
                ValueChanged(this, new ValueChangedEventArgs(value));
            }
        }

        private void SliderSaved()
        {
            if (StateChanged != null)
            {
                StateChanged(this, new MultiChangedEventArgs(new MultiButtonTemplate { DomainData = DomainData }));
            }
        }

        private void SliderClosed(EventHandler closedBy)
        {
            if (closedBy != null)
            {
                closedBy(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The slider of a slider button, beside the button: Up/Down move it, Enter saves, Escape cancels.
        /// </summary>
        private class SliderPopup : Form
        {
            private readonly MultiButton _button;
            private readonly TrackBar _trackBar = new TrackBar();
            private readonly Timer _autoClose = new Timer();

            public SliderPopup(MultiButton button)
            {
                _button = button;
                Name = "SliderPopup";
                Text = button.Text;
                FormBorderStyle = FormBorderStyle.FixedToolWindow;
                ShowInTaskbar = false;
                StartPosition = FormStartPosition.Manual;
                ClientSize = new Size(90, 260);
                Location = button.PointToScreen(new Point(-ClientSize.Width - 10, 0));

                _trackBar.Name = "trkValue";
                _trackBar.Orientation = Orientation.Vertical;
                _trackBar.Minimum = (int)button._sliderMinimum;
                _trackBar.Maximum = (int)button._sliderMaximum;
                _trackBar.Value = (int)button._sliderValue;
                _trackBar.SetBounds(20, 5, 50, 190);
                _trackBar.ValueChanged += delegate
                {
                    RestartAutoClose();
                    _button.SliderMoved(_trackBar.Value);
                };
                Button ok = new Button { Name = "btnOk", Text = "OK" };
                ok.SetBounds(5, 200, 80, 25);
                ok.Click += delegate { CloseWith(null); _button.SliderSaved(); };
                Button cancel = new Button { Name = "btnCancel", Text = "Cancel" };
                cancel.SetBounds(5, 230, 80, 25);
                cancel.Click += delegate { CloseWith(_button.SliderCancelled); };
                Controls.AddRange(new Control[] { _trackBar, ok, cancel });
                AcceptButton = ok;
                CancelButton = cancel;

                _autoClose.Interval = SliderAutoCloseMilliseconds;
                _autoClose.Tick += delegate { CloseWith(_button.SliderAutoClosed); };
                _autoClose.Start();
            }

            protected override void OnFormClosed(FormClosedEventArgs e)
            {
                // However the slider is closed (also by its title bar's close box), it closes no more by itself.
                _autoClose.Dispose();
                base.OnFormClosed(e);
            }

            private void RestartAutoClose()
            {
                _autoClose.Stop();
                _autoClose.Start();
            }

            private void CloseWith(EventHandler closedBy)
            {
                _autoClose.Dispose();
                Close();
                _button.SliderClosed(closedBy);
            }
        }
    }
}
