using System.Windows.Forms;
using Torrimex.Navsuite.Applications.Dialog.NetworkModuleVersion;

namespace Torrimex.Navsuite.Applications.Dialog
{
    /// <summary>
    /// The shell's part for the service forms: gives the display unit's keys to them, whichever form is
    /// active. The backlight key opens the backlight form; while it is open, Up/Down change the level, the
    /// backlight key moves to the next display, Enter saves and Escape cancels. The service key opens the
    /// network-module version form.
    /// </summary>
    public class ServiceKeys : IMessageFilter
    {
        private const int WM_KEYDOWN = 0x0100;

        /// <summary>The display unit's backlight key.</summary>
        public const Keys BacklightKey = Keys.F9;

        /// <summary>The display unit's service key.</summary>
        public const Keys ServiceKey = Keys.F11;

        private BacklightForm _backlightForm;

        /// <summary>
        /// Takes the key presses of the program's message loop.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            return m.Msg == WM_KEYDOWN && ProcessKey((Keys)(int)m.WParam);
        }

        /// <summary>
        /// Gives a key to the service forms; true when one of them took it.
        /// </summary>
        public bool ProcessKey(Keys key)
        {
            if (_backlightForm != null && !_backlightForm.IsDisposed)
            {
                switch (key)
                {
                    case Keys.Up: _backlightForm.Inc(); return true;
                    case Keys.Down: _backlightForm.Dec(); return true;
                    case BacklightKey: _backlightForm.Cycle(); return true;
                    case Keys.Enter: _backlightForm.Save(); return true;
                    case Keys.Escape: _backlightForm.Cancel(); return true;
                }
                return false;
            }
            switch (key)
            {
                case BacklightKey:
                    _backlightForm = new BacklightForm();
                    _backlightForm.Show();
                    return true;
                case ServiceKey:
                    new TemporaryNetworkModuleVersionForm().Show();
                    return true;
            }
            return false;
        }
    }
}
