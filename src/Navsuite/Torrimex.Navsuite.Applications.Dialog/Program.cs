using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Common.DateTimeProvider;
using Torrimex.Navsuite.DataCaching;
using Torrimex.Navsuite.Logging;
using Torrimex.Navsuite.Applications.Dialog.SetUp;
using Torrimex.Navsuite.SetupProperties;
using Torrimex.Toolkit.ExceptionManagement;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.Applications.Dialog
{
    /// <summary>
    /// The program's start: the Dialog application shown in the window that plays the Navsuite shell.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // What a job throws to the window's events (e.g. starting a Windows installer this machine
            // lacks) is published, as the shell does, and the program goes on.
            Application.ThreadException += (sender, e) => ExceptionManager.Publish(e.Exception);
            SingletonApplicationContext.Initialise();
            TraceLogFilter.WriteToFolder(Path.Combine(DataCache.Instance.DataFolder, "Trace"));
            LT.SetLanguage(LocalSetupProperties.Instance.SystemLanguage);
            AppRestarter.Instance.RestartRequested += (sender, e) => Restart(e.Force);
            // The program's clock takes the position source's time from the start on.
            NSDateTime clock = NSDateTime.Instance;
            string timeZone = GlobalProperties.Instance.SystemTimeZone;
            if (!string.IsNullOrEmpty(timeZone))
            {
                clock.SetSystemTimeZone(timeZone);
            }
            Application.AddMessageFilter(new ServiceKeys());
            Application.Run(new NavsuiteShellForm(new DialogApplication()));
        }

        /// <summary>
        /// Starts the program again (under Mono when it runs under Mono) and ends this one.
        /// </summary>
        private static void Restart(bool force)
        {
            string program = Assembly.GetEntryAssembly().Location;
            bool mono = Type.GetType("Mono.Runtime") != null;
            Process.Start(mono ? Process.GetCurrentProcess().MainModule.FileName : program, mono ? "\"" + program + "\"" : string.Empty);
            if (force)
            {
                Environment.Exit(0);
            }
            Application.Exit();
        }
    }
}
