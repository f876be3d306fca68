/*
 * Stores two screen backlight levels in memory and hands them back unchanged; nothing here sends
 * them anywhere.
 */
using System.Windows.Forms;
using Torrimex.Navsuite.SharedLocalModules;
using System.Timers;
using Torrimex.Toolkit.LanguageTranslation;
using Torrimex.Navsuite.EventMediator;
using Torrimex.Toolkit.ExceptionManagement;

namespace Torrimex.Navsuite.Applications.Dialog
{
    class SimulateCip
    {
        /// <summary>
        /// Both levels read as 0 until set, and any byte value from 0 to 255 is kept as given.
        /// </summary>
        private byte _ScreenBacklightLevel;
        private byte _ScreenBacklightLevelDigitalOnly;

        internal void SetScreenBacklightLevel(byte val)
        {
            _ScreenBacklightLevel = val;
        }

        internal void SetScreenBacklightLevelDigitalOnly(byte val)
        {
            _ScreenBacklightLevelDigitalOnly = val;
        }

        internal byte GetScreenBacklightLevel()
        {
            return _ScreenBacklightLevel;
        }

        internal byte GetScreenBacklightLevelDigitalOnly()
        {
            return _ScreenBacklightLevelDigitalOnly;
        }
    }
}
