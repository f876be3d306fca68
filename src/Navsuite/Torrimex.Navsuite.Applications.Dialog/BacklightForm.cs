/*
 * Borderless form that steps through two backlight devices and lets the user set each on a 1–20
 * scale mapped to the percentages in _Values. Every ScaleValue change clamps the value, refreshes
 * the label and bar, writes the percentage straight to the device and caches it in the static
 * _LastValue. A later form therefore starts from the last value written, without reading the
 * hardware again. DeviceBacklightLevel reads and writes through a static simulator when debug
 * backlight is on, and otherwise through the CIP controller. Cycle moves to the next device and
 * closes after the last one; Cancel reverts to the index saved when the device was selected.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.HardwareServiceInterface;
using Torrimex.Navsuite.Logging;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.Applications.Dialog
{
	/// <summary>
	/// Form to adjust the screen backlight levels.
	/// </summary>
	public class BacklightForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Index 15, value 79, is both the starting index and the getter's fallback level.
		/// </summary>
		private const int Default = 15;
		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.Label _lblTitle;
        private System.Windows.Forms.Label _lblInstruction;
        private System.Windows.Forms.Label _lblInstruction2;
        private Panel _pnlBar;
        private Label _lblScaleValue;
        /// <summary>
        /// Titles are translation keys, and their count bounds _BacklightNumber in Cycle.
        /// </summary>
        private static String[] _Titles = { "Backlight One", "Backlight Two" };
        /// <summary>
        /// Twenty entries, indexes 0 to 19; the shown scale is index + 1, so 1 to 20.
        /// </summary>
        private static Byte[] _Values = { 0, 6, 11, 16, 22, 27, 32, 37, 43, 48, 53, 58, 64, 69, 74, 79, 85, 90, 95, 100 };

        /// <summary>
        /// One simulator is shared by every form; it is created in the static constructor only when
        /// debug backlight is on.
        /// </summary>
        private static SimulateCip _Sim;

        /// <summary>
        /// 255 means "not yet read" for each device; being static, the cache lasts for the whole
        /// process.
        /// </summary>
        private static Byte[] _LastValue = { 255, 255};

        /// <summary>
        /// Captured on each device selection so Cancel can revert to it.
        /// </summary>
        private int _SavedIndex;

        private int _BacklightNumber;
        private int _Index = Default;

        static BacklightForm()
        {
            if (AppSettingsHelper.DebugBacklight)
            {
                _Sim = new SimulateCip();
                // Traced through IndexOf, 23 opens as index 4 (22%, scale 5) and 44 as index 8
                // (43%, scale 9).
                _Sim.SetScreenBacklightLevel(23);
                _Sim.SetScreenBacklightLevelDigitalOnly(44);
            }
        }

		public BacklightForm()
		{
			// Required for Windows Form Designer support
			this.InitializeComponent();
			_lblInstruction.Text = LT.Get("_bklightInstruction1");
			_lblInstruction2.Text = LT.Get("_bklightInstruction2");
			_BacklightNumber = 0;
			SelectDevice();
		}

		#region "Events"

        public void Cycle()
        {
            // Pre-increment: with two titles, the first Cycle selects device 1 and the second
            // closes the form.
            if (++_BacklightNumber < _Titles.Length)
            {
                SelectDevice();
                return;
            }

            Close();
        }

        private void SelectDevice()
        {
            _lblTitle.Text = LT.Get(_Titles[_BacklightNumber]);

            var value = _LastValue[_BacklightNumber];
            if (value == 255)
            {
                // The chained assignment stores the device reading both in the cache and in value.
                value = _LastValue[_BacklightNumber] = DeviceBacklightLevel;
            }
            var index = IndexOf(value);
            TraceLogFilter.Default.WriteLine(
                System.Diagnostics.TraceLevel.Info, "Backlight {0} get %value {1} = index {2}", _BacklightNumber, value, index);
            // Setting ScaleValue writes back the rounded-down entry, e.g. a device at 50 becomes
            // index 9 and is set to 48.
            ScaleValue = 1 + index;
            // Read after ScaleValue has set _Index, so it holds the clamped index.
            _SavedIndex = _Index;
        }

        /// <summary>
        /// Returns the index of the largest entry not above val, e.g. 50 gives 9 and 100 or more
        /// gives 19; the first entry is 0, so the result is never -1.
        /// </summary>
        public static int IndexOf(Byte val)
        {
            for (var i = 0; i < _Values.Length; i++)
            {
                if (_Values[i] > val)
                {
                    return i - 1;
                }
            }

            return _Values.Length - 1;
        }

        /// <summary>
        /// There is no range check, so the argument must be 0 to 19.
        /// </summary>
        public static Byte Percentage(int value_0_19)
        {
            return _Values[value_0_19];
        }

        public void Inc()
        {
            ScaleValue++;
        }

        public void Dec()
        {
            ScaleValue--;
        }

        public Int32 ScaleValue
        {
            get { return _Index + 1; }
            set
            {
                // Clamps to 0..19, so Inc at 20 or Dec at 1 keeps the same index but still
                // rewrites the device.
                _Index = Math.Max(Math.Min(value - 1, _Values.Length - 1), 0);
                _lblScaleValue.Text = (_Index + 1).ToString();
                // Refresh repaints immediately rather than waiting for the message loop.
                _lblScaleValue.Refresh();
                _pnlBar.Refresh();
                byte percentage = _Values[_Index];
                // The device and the cache are updated together on every set.
                _LastValue[_BacklightNumber] = DeviceBacklightLevel = percentage;

                TraceLogFilter.Default.WriteLine(
                    System.Diagnostics.TraceLevel.Info, "Backlight {0} set %value {1} = index {2}", _BacklightNumber, percentage, _Index);


            }
        }

        public void Save()
        {
            Close();
        }

        public void Cancel()
        {
            // The first Cancel reverts the value; a second Cancel then finds the indices equal and
            // closes.
            if (_SavedIndex == _Index)
            {
                Close();
                return;
            }
            // The +1 is needed because ScaleValue is 1-based while the index is 0-based.
            ScaleValue = _SavedIndex + 1;
        }

        void _pnlBar_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            var r = _pnlBar.ClientRectangle;

            Rectangle fill = r;
            fill.Inflate(-5, -5); // Reduce

            using (Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(
                new Point(fill.Left, fill.Top),
                new Point(fill.Right, fill.Top),
                Color.DarkGray, Color.White))
            {
                g.FillRectangle(brush, fill);
            }

            // Integer arithmetic: with the 200-pixel panel, fill is 190 wide from x 5, so index 9
            // gives 190*9/19 = 90, plus 5, which is 95.
            int cur = Convert.ToInt32(fill.Width * _Index / (_Values.Length - 1)) + fill.Left;
            // A 5-pixel marker centred on cur spans the full panel height.
            Rectangle marker = new Rectangle(cur - 2, 0, 5, r.Height);
            g.FillRectangle(Brushes.CornflowerBlue, marker);
            g.DrawLine(Pens.White, cur, 0, cur, r.Height);
        }

        private Byte DeviceBacklightLevel
        {
            get
            {
                // The fallback is returned if _BacklightNumber matches neither case.
                var level = _Values[Default];

                if (AppSettingsHelper.DebugBacklight)
                {
                    var sim = _Sim;
                    switch (_BacklightNumber)
                    {
                        case 0:
                            level = sim.GetScreenBacklightLevel();
                            break;
                        case 1:
                            level = sim.GetScreenBacklightLevelDigitalOnly();
                            break;
                    }
                    return level;
                }

                // The controller is fetched from HardwareServiceHelper on each read.
                var cipController = HardwareServiceHelper.CipController;
                switch (_BacklightNumber)
                {
                    case 0:
                        level = cipController.GetScreenBacklightLevel();
                        break;
                    case 1:
                        level = cipController.GetScreenBacklightLevelDigitalOnly();
                        break;
                }
                return level;
            }
            set
            {
                // The debug path returns before the controller is touched, so no hardware write
                // happens in debug mode.
                if (AppSettingsHelper.DebugBacklight)
                {
                    var sim = _Sim;
                    switch (_BacklightNumber)
                    {
                        case 0:
                            sim.SetScreenBacklightLevel(value);
                            break;
                        case 1:
                            sim.SetScreenBacklightLevelDigitalOnly(value);
                            break;
                    }
                    return;
                }

                var cipController = HardwareServiceHelper.CipController;
                switch (_BacklightNumber)
                {
                    case 0:
                        cipController.SetScreenBacklightLevel(value);
                        break;
                    case 1:
                        cipController.SetScreenBacklightLevelDigitalOnly(value);
                        break;
                }
            }
        }

        #endregion "Events"

        #region "Windows Form Designer generated code"

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
            
            base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            this._lblTitle = new System.Windows.Forms.Label();
            this._lblInstruction = new System.Windows.Forms.Label();
            this._pnlBar = new System.Windows.Forms.Panel();
            this._lblScaleValue = new System.Windows.Forms.Label();
            this._lblInstruction2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _lblTitle
            // 
            this._lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._lblTitle.AutoSize = true;
            this._lblTitle.BackColor = System.Drawing.Color.Transparent;
            this._lblTitle.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lblTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this._lblTitle.Location = new System.Drawing.Point(12, 9);
            this._lblTitle.Name = "_lblTitle";
            this._lblTitle.Size = new System.Drawing.Size(0, 23);
            this._lblTitle.TabIndex = 0;
            this._lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _lblInstruction
            // 
            this._lblInstruction.AutoSize = true;
            this._lblInstruction.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lblInstruction.ForeColor = System.Drawing.Color.White;
            this._lblInstruction.Location = new System.Drawing.Point(13, 35);
            this._lblInstruction.Name = "_lblInstruction";
            this._lblInstruction.Size = new System.Drawing.Size(0, 16);
            this._lblInstruction.TabIndex = 1;
            // 
            // _pnlBar
            // 
            this._pnlBar.BackColor = System.Drawing.Color.Red;
            this._pnlBar.Location = new System.Drawing.Point(16, 77);
            this._pnlBar.Name = "_pnlBar";
            this._pnlBar.Size = new System.Drawing.Size(200, 40);
            this._pnlBar.TabIndex = 2;
            this._pnlBar.Paint += new System.Windows.Forms.PaintEventHandler(this._pnlBar_Paint);
            // 
            // _lblScaleValue
            // 
            this._lblScaleValue.AutoSize = true;
            this._lblScaleValue.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lblScaleValue.ForeColor = System.Drawing.Color.White;
            this._lblScaleValue.Location = new System.Drawing.Point(222, 80);
            this._lblScaleValue.MinimumSize = new System.Drawing.Size(72, 37);
            this._lblScaleValue.Name = "_lblScaleValue";
            this._lblScaleValue.Size = new System.Drawing.Size(72, 39);
            this._lblScaleValue.TabIndex = 3;
            this._lblScaleValue.Text = "0";
            this._lblScaleValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // _lblInstruction2
            // 
            this._lblInstruction2.AutoSize = true;
            this._lblInstruction2.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lblInstruction2.ForeColor = System.Drawing.Color.White;
            this._lblInstruction2.Location = new System.Drawing.Point(13, 52);
            this._lblInstruction2.Name = "_lblInstruction2";
            this._lblInstruction2.Size = new System.Drawing.Size(0, 16);
            this._lblInstruction2.TabIndex = 1;
            // 
            // BacklightForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(329, 129);
            this.ControlBox = false;
            this.Controls.Add(this._lblScaleValue);
            this.Controls.Add(this._pnlBar);
            this.Controls.Add(this._lblInstruction2);
            this.Controls.Add(this._lblInstruction);
            this.Controls.Add(this._lblTitle);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BacklightForm";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

	}
}
