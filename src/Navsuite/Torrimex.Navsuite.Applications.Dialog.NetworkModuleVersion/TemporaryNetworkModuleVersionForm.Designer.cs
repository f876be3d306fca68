using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.Applications.Dialog.NetworkModuleVersion
{
    partial class TemporaryNetworkModuleVersionForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lstNetworkDevices = new System.Windows.Forms.ListView();
            this.btnReturn = new System.Windows.Forms.Button();
            this.clmPlatform = new System.Windows.Forms.ColumnHeader();
            this.clmIPAddress = new System.Windows.Forms.ColumnHeader();
            this.clmOsVersion = new System.Windows.Forms.ColumnHeader();
            this.clmUpgraderVersion = new System.Windows.Forms.ColumnHeader();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lstNetworkDevices
            // 
            this.lstNetworkDevices.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clmIPAddress,
            this.clmPlatform,
            this.clmOsVersion,
            this.clmUpgraderVersion});
            this.lstNetworkDevices.Location = new System.Drawing.Point(12, 12);
            this.lstNetworkDevices.Name = "lstNetworkDevices";
            this.lstNetworkDevices.Size = new System.Drawing.Size(392, 225);
            this.lstNetworkDevices.TabIndex = 0;
            this.lstNetworkDevices.UseCompatibleStateImageBehavior = false;
            this.lstNetworkDevices.View = System.Windows.Forms.View.Details;
            // 
            // btnReturn
            // 
            this.btnReturn.Location = new System.Drawing.Point(410, 182);
            this.btnReturn.Name = "btnReturn";
            this.btnReturn.Size = new System.Drawing.Size(156, 52);
            this.btnReturn.TabIndex = 2;
            this.btnReturn.Text = LT.Get("Return");
            this.btnReturn.UseVisualStyleBackColor = true;
            this.btnReturn.Click += new System.EventHandler(this.btnReturn_Click);
            // 
            // clmPlatform
            // 
            this.clmPlatform.DisplayIndex = 0;
            this.clmPlatform.Text = LT.Get("Platform");
            this.clmPlatform.Width = 86;
            // 
            // clmIPAddress
            // 
            this.clmIPAddress.DisplayIndex = 1;
            this.clmIPAddress.Text = LT.Get("IP Address");
            this.clmIPAddress.Width = 99;
            // 
            // clmOsVersion
            // 
            this.clmOsVersion.Text = LT.Get("OS Version");
            this.clmOsVersion.Width = 86;
            // 
            // clmUpgraderVersion
            // 
            this.clmUpgraderVersion.Text = LT.Get("Upgrader Version");
            this.clmUpgraderVersion.Width = 117;
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(410, 12);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(156, 49);
            this.btnRefresh.TabIndex = 3;
            this.btnRefresh.Text = LT.Get("Refresh");
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // TemporaryNetworkModuleVersionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(572, 246);
            this.ControlBox = false;
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.btnReturn);
            this.Controls.Add(this.lstNetworkDevices);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TemporaryNetworkModuleVersionForm";
            this.Text = "TemporaryNetworkModuleVersionForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TemporaryNetworkModuleVersionForm_FormClosing);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView lstNetworkDevices;
        private System.Windows.Forms.Button btnReturn;
        private System.Windows.Forms.ColumnHeader clmPlatform;
        private System.Windows.Forms.ColumnHeader clmIPAddress;
        private System.Windows.Forms.ColumnHeader clmOsVersion;
        private System.Windows.Forms.ColumnHeader clmUpgraderVersion;
        private System.Windows.Forms.Button btnRefresh;
    }
}
