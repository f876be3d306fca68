using Torrimex.Navsuite.CommandQueue;

namespace Torrimex.Navsuite.DataCacheServer
{
    /// <summary>
    /// Entry point of the data cache server (the navigation data: routes, tracks, waypoints): runs the
    /// commands sent to it one at a time.
    /// </summary>
    public static class DataCacheServerFacade
    {
        private static readonly object _commandLock = new object();

        /// <summary>
        /// Runs a command on the data cache server; an exception says why the server refused it.
        /// </summary>
        public static void ExecuteCommand(ICommand command)
        {
            lock (_commandLock)
            {
                command.Execute();
            }
        }
    }
}
