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
        private byte _Value;
        private byte _ValueDO;

        internal void SetScreenBacklightLevel(byte val)
        {
            _Value = val;
        }

        internal void SetScreenBacklightLevelDigitalOnly(byte val)
        {
            _ValueDO = val;
        }

        internal byte GetScreenBacklightLevel()
        {
            return _Value;
        }

        internal byte GetScreenBacklightLevelDigitalOnly()
        {
            return _ValueDO;
        }
    }
}
