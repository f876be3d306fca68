using System.Diagnostics;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Navsuite.Logging;

namespace Torrimex.Navsuite.OfflineHandling
{
    /// <summary>
    /// Wraps the handler of a setup list box whose value goes to a network module (the radar): the
    /// handler runs only while this console is on the network; offline the change is not applied, and
    /// the trace says so.
    /// </summary>
    public class OfflineHandlingNavListboxItemSelectedEventHandler
    {
        private readonly NavListboxItemSelectedEventHandler _handler;

        /// <param name="handler">The handler to run while online.</param>
        public OfflineHandlingNavListboxItemSelectedEventHandler(NavListboxItemSelectedEventHandler handler)
        {
            _handler = handler;
        }

        /// <summary>
        /// The handler to give the list box.
        /// </summary>
        public NavListboxItemSelectedEventHandler EventHandler
        {
            get { return OnItemSelected; }
        }

        private void OnItemSelected(object sender, NavListboxItemSelectedArgs e)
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
