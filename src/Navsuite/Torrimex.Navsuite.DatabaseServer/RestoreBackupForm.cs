using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.DataCaching;
using Torrimex.Navsuite.DataCommon;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.DatabaseServer
{
    /// <summary>
    /// Backup, restore and factory reset of a kind of data (<see cref="DataType"/>): the data sets of the
    /// namespace Torrimex.Navsuite.Data.&lt;kind&gt;, which the data cache keeps as &lt;TypeName&gt;.xml in the
    /// data folder. A backup is a copy of those files in &lt;BackupFolder&gt;/&lt;kind&gt;/&lt;time&gt;/. Restoring
    /// copies them back, removing the files the backup lacks (those data sets were at their defaults), and
    /// reloads the cached data sets; the factory defaults remove the files and reload the shipped defaults.
    /// </summary>
    public class RestoreBackupForm : Form
    {
        private const string TimeFormat = "yyyy-MM-dd HH-mm-ss";

        private readonly DataType _dataType;
        private readonly Label _lblMessage = new Label();
        private readonly ListBox _lstBackups = new ListBox();
        private readonly FlowLayoutPanel _pnlButtons = new FlowLayoutPanel();

        private RestoreBackupForm(DataType dataType, string message, bool listBackups)
        {
            _dataType = dataType;
            Text = LT.Get("Backup/Restore") + ": " + FormatDataType(dataType);
            StartPosition = FormStartPosition.Manual;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ShowInTaskbar = false;
            Size = new Size(420, listBackups ? 300 : 160);
            _lblMessage.Text = message;
            _lblMessage.Dock = DockStyle.Top;
            _lblMessage.Height = 48;
            _pnlButtons.Dock = DockStyle.Bottom;
            _pnlButtons.Height = 36;
            _lstBackups.Name = "lstBackups";
            _lstBackups.Dock = DockStyle.Fill;
            _lstBackups.Visible = listBackups;
            Controls.Add(_lstBackups);
            Controls.Add(_pnlButtons);
            Controls.Add(_lblMessage);
            if (listBackups)
            {
                ListBackups();
            }
        }

        /// <summary>
        /// Opens the form that backs up a kind of data and restores it from one of its backups.
        /// </summary>
        /// <param name="owner">The control the form is shown over.</param>
        /// <param name="dataType">The kind of data.</param>
        /// <param name="location">Where the form opens, in the owner's coordinates.</param>
        public static void OpenRestoreBackupForm(Control owner, DataType dataType, Point location)
        {
            RestoreBackupForm form = new RestoreBackupForm(dataType, LT.Get("Back up the data now, or pick a backup and restore it."), true);
            form.AddButton("btnBackup", "Back Up", form.Backup);
            form.AddButton("btnRestore", "Restore", form.Restore);
            form.AddButton("btnClose", "Close", delegate { form.Close(); });
            form.Open(owner, location);
        }

        /// <summary>
        /// Asks to confirm, then puts back the shipped defaults of a kind of data.
        /// </summary>
        /// <param name="owner">The control the form is shown over.</param>
        /// <param name="dataType">The kind of data.</param>
        /// <param name="location">Where the form opens, in the owner's coordinates.</param>
        public static void RestoreFactoryDefaults(Control owner, DataType dataType, Point location)
        {
            RestoreBackupForm form = new RestoreBackupForm(dataType, string.Format(LT.Get("Reset {0} to factory defaults?"), FormatDataType(dataType)), false);
            form.AddButton("btnOk", "Ok", delegate { form.ResetToDefaults(); form.Close(); });
            form.AddButton("btnCancel", "Cancel", delegate { form.Close(); });
            form.Open(owner, location);
        }

        /// <summary>
        /// The name of a kind of data, as the System Setup shows it.
        /// </summary>
        public static string FormatDataType(DataType dataType)
        {
            switch (dataType)
            {
                case DataType.NavigationData:
                    return LT.Get("Routes Tracks and Waypoints");
                case DataType.LocalData:
                    return LT.Get("Local Settings");
                default:
                    return LT.Get("Global Settings");
            }
        }

        private void AddButton(string name, string text, EventHandler click)
        {
            Button button = new Button { Name = name, Text = LT.Get(text), AutoSize = true };
            button.Click += click;
            _pnlButtons.Controls.Add(button);
        }

        private void Open(Control owner, Point location)
        {
            Form ownerForm = owner == null ? null : owner.FindForm();
            Location = owner != null && owner.IsHandleCreated ? owner.PointToScreen(location) : location;
            Show(ownerForm);
        }

        private string BackupFolder
        {
            get { return Path.Combine(AppSettingsHelper.BackupFolder, _dataType.ToString()); }
        }

        private void ListBackups()
        {
            _lstBackups.Items.Clear();
            if (Directory.Exists(BackupFolder))
            {
                _lstBackups.Items.AddRange(Directory.GetDirectories(BackupFolder).Select(Path.GetFileName).OrderByDescending(name => name).ToArray<object>());
            }
        }

        private void Backup(object sender, EventArgs e)
        {
            string backup = DateTime.Now.ToString(TimeFormat);
            string folder = Directory.CreateDirectory(Path.Combine(BackupFolder, backup)).FullName;
            foreach (Type type in DataSetTypes())
            {
                string file = DataCache.Instance.GetPath(type);
                if (File.Exists(file))
                {
                    File.Copy(file, Path.Combine(folder, Path.GetFileName(file)), true);
                }
            }
            ListBackups();
            _lblMessage.Text = string.Format(LT.Get("Backup {0} made."), backup);
        }

        private void Restore(object sender, EventArgs e)
        {
            string backup = (string)_lstBackups.SelectedItem;
            if (backup == null)
            {
                _lblMessage.Text = LT.Get("Pick the backup to restore.");
                return;
            }
            foreach (Type type in DataSetTypes())
            {
                string file = DataCache.Instance.GetPath(type);
                string saved = Path.Combine(BackupFolder, backup, Path.GetFileName(file));
                if (File.Exists(saved))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    File.Copy(saved, file, true);
                }
                else if (File.Exists(file))
                {
                    File.Delete(file);
                }
                DataCache.Instance.Reload(type);
            }
            _lblMessage.Text = string.Format(LT.Get("Restored from backup {0}."), backup);
        }

        private void ResetToDefaults()
        {
            foreach (Type type in DataSetTypes())
            {
                string file = DataCache.Instance.GetPath(type);
                if (File.Exists(file))
                {
                    File.Delete(file);
                }
                DataCache.Instance.Reload(type);
            }
        }

        /// <summary>
        /// The data-set types of the kind of data: those of the namespace Torrimex.Navsuite.Data.&lt;kind&gt;.
        /// </summary>
        private Type[] DataSetTypes()
        {
            string dataNamespace = "Torrimex.Navsuite.Data." + _dataType;
            return typeof(DataCache).Assembly.GetTypes().Where(t => t.Namespace == dataNamespace && typeof(DataSet).IsAssignableFrom(t)).ToArray();
        }
    }
}
