/*
 * Shows a dialog with a single label holding a file name. The constructor creates the label and
 * adds it to the inherited back panel. Resizing places the label at the top of the available
 * region, and theme refreshes set its colours and font. UpdateInfo may be called from any thread,
 * because it hands the work to the label's UI thread when needed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.SharedLocalModules;

namespace Torrimex.Navsuite.Applications.Dialog.SetUp.CMapImageUpdater 
{
    public class ProgressBarDialog : NavDialog
    {
        private NavLabel _FileNameLabel;
        private System.ComponentModel.Container components = null;

        private void UpdateInfoDirect(string fileName)
        {
            if (_FileNameLabel == null)
            {
                return;
            }

            _FileNameLabel.Text = fileName;
        }
        
        private NavLabel CreateFileNameLabel()
        {
            NavLabel navLabel = new NavLabel();
            navLabel.Text = string.Empty;

            return navLabel;
        }
		
		public void UpdateInfo(string fileName)
        {
            if (_FileNameLabel == null)
            {
                return;
            }

            if (_FileNameLabel.InvokeRequired)
            {
                UpdateInfoDel d = new UpdateInfoDel(UpdateInfoDirect);
                // Invoke blocks the caller until UpdateInfoDirect has set the text on the label's
                // thread.
                _FileNameLabel.Invoke(d, new object[] { fileName });
                return;
            }

            UpdateInfoDirect(fileName);
		}

		public ProgressBarDialog(string key) : base(key)
        {
            InitializeComponent();
		    // The label is created after InitializeComponent and then added to _backPanel, the
		    // panel that holds the dialog's visible content.
		    _FileNameLabel = CreateFileNameLabel();
            _backPanel.Controls.Add(_FileNameLabel);
        }

        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            this.SuspendLayout();
			// The null check covers a resize that arrives while _FileNameLabel is still unset.
			if(_FileNameLabel != null)
			{
				_FileNameLabel.Location = _availableRegion.Location;
				// The label takes a tenth of the region's height, truncated. For example, a region
				// 405 pixels high gives 40.
				_FileNameLabel.Size		=  new Size(_availableRegion.Width, (int)(_availableRegion.Height*0.1f));
			}
            this.ResumeLayout();
        }

        protected override void RefreshTheme()
        {
			base.RefreshTheme();
			// This dereferences _FileNameLabel without a check, so it relies on the constructor
			// having created the label first.
			_FileNameLabel.BackColor	= _currentTheme.GetColor("DialogTextBackColor");
			_FileNameLabel.ForeColor	= _currentTheme.GetColor("DialogTextForeColor");
			_FileNameLabel.Font			= _currentTheme.GetFont ("DialogTextFont");
        }
		
        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
		
        private void InitializeComponent()
        {
            this.Name					= "NavAppDialogSetupArea";
            this.Text					= "NavAppDialogSetupArea";
        }
    }
}
