/*
 * Shows the result of the last master election in a small non-modal window, listing the master
 * node, this display and whether it is the master, and the time since then. The window opens at
 * the top-left corner of the given control and is owned by that control's form.
 */
using System.Drawing;
using System.Windows.Forms;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.ServerStatusTracking
{
    /// <summary>
    /// Window showing the result of the last master election.
    /// </summary>
    public static class MasterStatusDialog
    {
        /// <summary>
        /// Shows the master status over a control of the pane; Close closes it.
        /// </summary>
        public static void ShowMasterStatusDialog(MasterStatusChangedEventArgs status, Control parent)
        {
            Form form = new Form { Name = "MasterStatusDialog", Text = LT.Get("Master Status"), FormBorderStyle = FormBorderStyle.FixedDialog, ShowInTaskbar = false, ClientSize = new Size(360, 150) };
            Label text = new Label { Name = "lblStatus", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
            text.Text = LT.Get("Master") + ": " + status.MasterNode + "\n" + LT.Get("This display") + ": " + status.ThisNode + " ("
                + LT.Get(status.IsMaster ? "Master" : "Not master") + ")\n" + LT.Get("Since") + ": " + status.Time;
            Button close = new Button { Name = "btnClose", Text = LT.Get("Close"), Dock = DockStyle.Bottom };
            close.Click += delegate { form.Close(); };
            // The label is added before the button, so the bottom-docked button is laid out first
            // and the filled label takes only the space above it.
            form.Controls.Add(text);
            form.Controls.Add(close);
            form.StartPosition = FormStartPosition.Manual;
            // The control's client origin is converted to screen coordinates, which is where a
            // form with manual start position expects its location.
            form.Location = parent.PointToScreen(Point.Empty);
            form.Show(parent.FindForm());
        }
    }
}
