using System;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common
{
    /// <summary>
    /// The program's GUI thread: calls from other threads (device callbacks, timers) are run on it.
    /// The program's start sets it up on the GUI thread.
    /// </summary>
    public static class SingletonApplicationContext
    {
        private static Control _guiThread;

        /// <summary>
        /// Makes the calling thread the GUI thread that calls are run on.
        /// </summary>
        public static void Initialise()
        {
            Control guiThread = new Control();
            guiThread.CreateControl();
            _guiThread = guiThread;
        }

        /// <summary>
        /// Runs a method without arguments on the GUI thread and waits for it.
        /// </summary>
        public static object Invoke(Delegate method)
        {
            return Invoke(method, true, new object[0]);
        }

        /// <summary>
        /// Runs a method on the GUI thread; directly when called on it (or when none was set up).
        /// </summary>
        /// <param name="method">The method.</param>
        /// <param name="synchronous">Wait for the method and return its result; false: return at once.</param>
        /// <param name="args">The method's arguments.</param>
        public static object Invoke(Delegate method, bool synchronous, object[] args)
        {
            Control guiThread = _guiThread;
            if (guiThread == null || guiThread.IsDisposed || !guiThread.InvokeRequired)
            {
                return method.DynamicInvoke(args);
            }
            if (synchronous)
            {
                return guiThread.Invoke(method, args);
            }
            guiThread.BeginInvoke(method, args);
            return null;
        }
    }
}
