using System;
using Torrimex.Navsuite.Common.UI;

namespace Torrimex.Navsuite.Applications.Common
{
    /// <summary>
    /// Base class of the application controllers: builds the pane's application menu and its dialogs.
    /// </summary>
    public abstract class ControllerBase : IDisposable
    {
        /// <summary>
        /// The pane this controller controls.
        /// </summary>
        protected PaneBaseControl _pane;

        public virtual void SetUpApplicationMenu(MenuController menuController)
        {
        }

        public virtual void SetUpDialogs(MenuController menuController)
        {
        }

        /// <summary>
        /// Menu delegate that closes the pane's top dialog.
        /// </summary>
        protected void PaneCloseDialog(object sender, MultiChangedEventArgs e)
        {
            _pane.CloseDialog();
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _pane != null)
            {
                _pane.Cleanup();
            }
        }
    }
}
