using System;
using System.Windows.Forms;
using Torrimex.Navsuite.Applications.Common;

namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// What a dialog asks of the pane that shows it: to be closed, or to show a message over it.
    /// </summary>
    public class DialogManager
    {
        private readonly NavDialog _dialog;

        internal DialogManager(NavDialog dialog)
        {
            _dialog = dialog;
        }

        /// <summary>
        /// Closes the dialog, when it is the one on top of its pane.
        /// </summary>
        public void CloseDialog()
        {
            PaneBaseControl pane = Pane;
            if (pane != null && pane.TopDialog == _dialog)
            {
                pane.CloseDialog();
            }
        }

        /// <summary>
        /// Shows a message with OK and Cancel over the dialog; the answer goes to the response delegate.
        /// </summary>
        public void ShowMessageOkCancel(string message, string title, NavMessageResponseDelegate response)
        {
            PaneBaseControl pane = Pane;
            if (pane == null)
            {
                throw new InvalidOperationException("The dialog " + _dialog.Key + " is not shown in a pane");
            }
            pane.ShowMessageOkCancel(message, title, response);
        }

        private PaneBaseControl Pane
        {
            get
            {
                Control control = _dialog.Parent;
                while (control != null && !(control is PaneBaseControl))
                {
                    control = control.Parent;
                }
                return (PaneBaseControl)control;
            }
        }
    }
}
