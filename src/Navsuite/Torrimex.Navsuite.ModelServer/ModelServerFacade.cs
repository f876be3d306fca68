using System;
using Torrimex.Navsuite.CommandQueue;

namespace Torrimex.Navsuite.ModelServer
{
    /// <summary>
    /// Entry point of the model server (the vessel model computed from the data channels): runs the
    /// commands sent to it one at a time.
    /// </summary>
    public static class ModelServerFacade
    {
        private static readonly object _commandLock = new object();

        /// <summary>
        /// Runs a command on the model server.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="exception">Why the server refused the command; null when it took it.</param>
        /// <returns>Whether the server took the command.</returns>
        public static bool TryExecuteCommand(ICommand command, out Exception exception)
        {
            lock (_commandLock)
            {
                try
                {
                    command.Execute();
                    exception = null;
                }
                catch (Exception ex)
                {
                    exception = ex;
                }
            }
            return exception == null;
        }
    }
}
