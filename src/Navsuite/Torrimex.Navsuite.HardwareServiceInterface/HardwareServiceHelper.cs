namespace Torrimex.Navsuite.HardwareServiceInterface
{
    /// <summary>
    /// Access point to the hardware service: the one proxy of the CIP (console interface processor).
    /// </summary>
    public static class HardwareServiceHelper
    {
        private static CipProxy _cipController;

        /// <summary>
        /// The proxy of the CIP controller, made on first use.
        /// </summary>
        public static CipProxy CipController
        {
            get
            {
                if (_cipController == null)
                {
                    _cipController = new CipProxy();
                }
                return _cipController;
            }
        }
    }
}
