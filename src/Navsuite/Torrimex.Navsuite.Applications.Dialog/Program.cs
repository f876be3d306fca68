using System;
using System.Windows.Forms;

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
            Application.AddMessageFilter(new ServiceKeys());
            Application.Run(new NavsuiteShellForm(new DialogApplication()));
        }
    }
}
