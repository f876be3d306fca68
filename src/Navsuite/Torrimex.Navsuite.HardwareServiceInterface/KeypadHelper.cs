namespace Torrimex.Navsuite.HardwareServiceInterface
{
    /// <summary>
    /// Tells whether a keypad is attached to the CIP (console interface processor).
    /// </summary>
    public static class KeypadHelper
    {
        /// <summary>
        /// The hardware service reports at least one keypad; false where it cannot be reached.
        /// </summary>
        public static bool KeypadAttached
        {
            get
            {
                try
                {
                    CipProxy cip = HardwareServiceHelper.CipController;
                    return cip != null && cip.GetKeypads().Length > 0;
                }
                catch (System.Exception)
                {
                    return false;
                }
            }
        }
    }
}
