using System.Drawing;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// "Please wait" dialog, shown while a long job runs; a label may show how far it has got.
    /// </summary>
    public class NavBusyDialog : NavDialog
    {
        private readonly NavLabel _percentageLabel = new NavLabel();

        /// <summary>
        /// The busy dialog of a pane, opened under the key "Busy".
        /// </summary>
        public NavBusyDialog() : this("Busy")
        {
        }

        public NavBusyDialog(string key) : base(key)
        {
            _percentageLabel.Dock = DockStyle.Fill;
            _percentageLabel.TextAlign = ContentAlignment.MiddleCenter;
            _percentageLabel.Visible = false;
            _backPanel.Controls.Add(_percentageLabel);
        }

        public bool PercentageLabelVisible
        {
            get { return _percentageLabel.Visible; }
            set { _percentageLabel.Visible = value; }
        }

        /// <summary>
        /// How far the job has got, e.g. "45%", or a message of the job.
        /// </summary>
        public string PercentageText
        {
            get { return _percentageLabel.Text; }
            set { _percentageLabel.Text = value; }
        }

        protected override void RefreshTheme()
        {
            base.RefreshTheme();
            _percentageLabel.ForeColor = _currentTheme.GetColor("DialogTextForeColor");
            _percentageLabel.Font = _currentTheme.GetFont("DialogTitleFont");
        }
    }
}
