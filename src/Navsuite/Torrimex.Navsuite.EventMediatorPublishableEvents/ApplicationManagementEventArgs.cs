using System;

namespace Torrimex.Navsuite.EventMediatorPublishableEvents
{
    /// <summary>
    /// Kind of request to the application management.
    /// </summary>
    public enum AppManagementEvent
    {
        /// <summary>Start an application on a console.</summary>
        LaunchApplication
    }

    /// <summary>
    /// Published to ask the application management to act on an application of a console (e.g. start
    /// the chart manager); the handlers take the request, the console's name and the application's key.
    /// </summary>
    public class ApplicationManagementEventArgs : EventArgs
    {
        private readonly AppManagementEvent _appEvent;
        private readonly string _machineName;
        private readonly string _applicationKey;

        /// <param name="appEvent">The request.</param>
        /// <param name="machineName">The console the application runs on.</param>
        /// <param name="applicationKey">The key of the application.</param>
        public ApplicationManagementEventArgs(AppManagementEvent appEvent, string machineName, string applicationKey)
        {
            _appEvent = appEvent;
            _machineName = machineName;
            _applicationKey = applicationKey;
        }

        /// <summary>
        /// The request.
        /// </summary>
        public AppManagementEvent AppEvent
        {
            get { return _appEvent; }
        }

        /// <summary>
        /// The console the application runs on.
        /// </summary>
        public string MachineName
        {
            get { return _machineName; }
        }

        /// <summary>
        /// The key of the application.
        /// </summary>
        public string ApplicationKey
        {
            get { return _applicationKey; }
        }
    }

    /// <summary>
    /// Published to open the alarm administration.
    /// </summary>
    public class AlarmAdminEventArgs : EventArgs
    {
    }
}
