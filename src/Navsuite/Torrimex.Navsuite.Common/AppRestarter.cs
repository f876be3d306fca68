using System;

namespace Torrimex.Navsuite.Common
{
    /// <summary>
    /// Restarts the program, e.g. after a setting that takes effect at the start (time zone, language).
    /// The program's start subscribes RestartRequested with what starts it again and ends this one.
    /// </summary>
    public class AppRestarter
    {
        private static readonly AppRestarter _instance = new AppRestarter();

        private AppRestarter()
        {
        }

        public static AppRestarter Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Raised when a restart is requested; the argument says whether it is forced.
        /// </summary>
        public event EventHandler<RestartRequestedEventArgs> RestartRequested;

        /// <summary>
        /// Asks for the program to be started again and this one ended.
        /// </summary>
        /// <param name="force">End this program even if its windows do not close.</param>
        public void RequestApplicationRestart(bool force)
        {
            if (RestartRequested != null)
            {
                RestartRequested(this, new RestartRequestedEventArgs(force));
            }
        }
    }

    /// <summary>
    /// Arguments of AppRestarter.RestartRequested.
    /// </summary>
    public class RestartRequestedEventArgs : EventArgs
    {
        public RestartRequestedEventArgs(bool force)
        {
            Force = force;
        }

        /// <summary>
        /// End the program even if its windows do not close.
        /// </summary>
        public bool Force { get; private set; }
    }
}
