using System.Diagnostics;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.Logging;

namespace Torrimex.Navsuite.OfflineHandling
{
    /// <summary>
    /// Wraps the handler of a setup text box whose value goes to a network module (the radar): the
    /// handler runs only while this console is on the network; offline the change is not applied, and
    /// the trace says so.
    /// </summary>
    public class OfflineHandlingNavTextboxContentChangedEventHandler
    {
        private readonly NavTextboxContentChangedEventHandler _handler;

        /// <param name="handler">The handler to run while online.</param>
        public OfflineHandlingNavTextboxContentChangedEventHandler(NavTextboxContentChangedEventHandler handler)
        {
            _handler = handler;
        }

        /// <summary>
        /// The handler to give the text box.
        /// </summary>
        public NavTextboxContentChangedEventHandler EventHandler
        {
            get { return OnContentChanged; }
        }

        private void OnContentChanged(object sender, NavTextboxContentChangedArgs e)
        {
            if (NetworkAvailabilityHandler.Instance.IsNetworkAvailable)
            {
                _handler(sender, e);
            }
            else
            {
                TraceLogFilter.Default.WriteLine(TraceLevel.Warning, "Offline: {0} not applied", _handler.Method.Name);
            }
        }
    }
}
