using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Torrimex.Navsuite.DataCaching;

namespace Torrimex.Navsuite.Applications.Dialog.Tests
{
    /// <summary>
    /// Helpers of the tests: a fresh data folder, a restarted data cache, controls found by type.
    /// </summary>
    internal static class TestSupport
    {
        /// <summary>
        /// Throws away the data cache of this process, as a restart of the program would.
        /// </summary>
        public static void RestartDataCache()
        {
            // The name must match DataCache's private static field; if it is renamed, GetField
            // returns null and this line throws.
            typeof(DataCache).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>
        /// Deletes what the tests saved and restarts the data cache: the shipped defaults are read again.
        /// </summary>
        public static void ResetData()
        {
            // The folder is read from the cache still in use, before it is thrown away below.
            string folder = DataCache.Instance.DataFolder;
            // A module running on another thread (the AIS module) may make a data set's folder meanwhile.
            for (int attempt = 1; Directory.Exists(folder); attempt++)
            {
                // Up to four IOExceptions are swallowed and the delete is tried again at once,
                // with no wait; the fifth propagates and fails the test.
                try
                {
                    Directory.Delete(folder, true);
                }
                catch (IOException) when (attempt < 5)
                {
                }
            }
            // The cache is dropped only after its folder is gone, so the next instance starts from
            // the shipped defaults.
            RestartDataCache();
        }

        public static T[] Find<T>(Control parent) where T : Control
        {
            // Depth first, each control before its children, in Controls order; the parent itself
            // is never included, and a match's children are searched too.
            return parent.Controls.Cast<Control>().SelectMany(c => (c is T ? new[] { (T)c } : new T[0]).Concat(Find<T>(c))).ToArray();
        }
    }
}

namespace Torrimex.Navsuite.Applications.Dialog.Tests
{
    /// <summary>
    /// The program as Program.Main joins it (the Dialog application in the shell window), driven as a
    /// user drives it: the application selector's buttons, System Setup's leaves and the messages.
    /// </summary>
    internal sealed class ShellHarness : System.IDisposable
    {
        public ShellHarness()
        {
            // Reset before the application is built, so it starts from the shipped defaults.
            TestSupport.ResetData();
            Application = new DialogApplication();
            Shell = new NavsuiteShellForm(Application);
            Pane = Application.AppSelectorPane;
            Shell.ShowPane(Pane);
            Shell.Show();
        }

        public DialogApplication Application { get; private set; }

        public NavsuiteShellForm Shell { get; private set; }

        public AppSelectorPaneForm Pane { get; private set; }

        /// <summary>
        /// What the shell shows in its top line.
        /// </summary>
        public string Request
        {
            // The shell must hold exactly one Label as a direct child; Single throws on none or
            // several.
            get { return TestSupport.Find<Label>(Shell).Single(l => l.Parent == Shell).Text; }
        }

        public Torrimex.Navsuite.Common.UI.NavDialog Top
        {
            get { return Pane.TopDialog; }
        }

        /// <summary>
        /// Presses a button of the application selector's menu.
        /// </summary>
        public void PressMenu(string name)
        {
            Pane.ApplicationMenu.GetButton("MainPanel", name).Press();
        }

        /// <summary>
        /// Opens System Setup from the application selector's menu.
        /// </summary>
        public SystemSetupDialog OpenSystemSetup()
        {
            PressMenu("btnSystemSetup");
            // The cast throws if the press left some other dialog on top.
            return (SystemSetupDialog)Pane.TopDialog;
        }

        /// <summary>
        /// A leaf of the open System Setup tree, its branch expanded.
        /// </summary>
        public T Leaf<T>(string name) where T : Control
        {
            // Last in Find's depth-first order; the leaf's parent must be a NavTreeBranch or the
            // cast throws.
            Control leaf = TestSupport.Find<SystemSetupDialog>(Pane).Last().GetControl(name);
            Torrimex.Navsuite.Common.UI.NavTreeBranch branch = (Torrimex.Navsuite.Common.UI.NavTreeBranch)leaf.Parent;
            if (!branch.Expanded)
            {
                // Pressed only when collapsed, so an open branch is not pressed again.
                branch.Press();
            }
            return (T)leaf;
        }

        /// <summary>
        /// Picks the item of a list leaf with a text.
        /// </summary>
        public static void Pick(Torrimex.Navsuite.Common.UI.NavListBox box, string text)
        {
            box.Press();
            ComboBox selection = TestSupport.Find<ComboBox>(box).Single();
            // IndexOf gives -1 for a text that is not an item, which clears the selection instead
            // of throwing.
            selection.SelectedIndex = selection.Items.IndexOf(text);
            box.Press();
        }

        /// <summary>
        /// Types a value into a text or numeric leaf.
        /// </summary>
        public static void Type(Torrimex.Navsuite.Common.UI.NavTextBoxBase box, string text)
        {
            box.Press();
            TestSupport.Find<TextBox>(box).Single().Text = text;
            box.Press();
        }

        /// <summary>
        /// Presses a button of the top dialog's menu (a message's: btnTop, btnBottom).
        /// </summary>
        public void PressDialog(string name)
        {
            Pane.TopDialog.DialogMenu.GetButton(name).Press();
        }

        /// <summary>
        /// Presses a key, or types its character, as the message loop gives it: to the control with the
        /// keyboard focus, whose window (the shell) sees it first. True when the shell took it.
        /// </summary>
        public bool Key(Keys key, char typed = '\0')
        {
            // A non-public type of the Windows Forms assembly; where it is absent, GetType returns
            // null and the next line throws.
            System.Type xplatUI = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");
            Control focus = Control.FromHandle((System.IntPtr)xplatUI.GetMethod("GetFocus", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null));
            // 0x0100 is WM_KEYDOWN carrying the key code, 0x0102 is WM_CHAR carrying the
            // character.
            Message message = Message.Create(focus.Handle, typed == '\0' ? 0x0100 : 0x0102, (System.IntPtr)(typed == '\0' ? (int)key : typed), System.IntPtr.Zero);
            // Preprocessing walks the key up through the parents to the shell first; when it takes
            // the key, WndProc is skipped, as in the message loop.
            if (focus.PreProcessControlMessage(ref message) == PreProcessControlState.MessageProcessed)
            {
                return true;
            }
            object[] arguments = { message };
            typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(focus, arguments);
            return false;
        }

        /// <summary>
        /// Clicks a control with the mouse, as the message loop gives it: a selectable control takes the
        /// keyboard focus.
        /// </summary>
        public static void Click(Control control)
        {
            foreach (int message in new[] { 0x0201, 0x0202 })
            {
                // 0x0201/0x0202 are button down/up; wParam 1 marks the left button held on down;
                // lParam packs y high, x low: (5 << 16) | 5 = 327685, point (5, 5).
                object[] arguments = { Message.Create(control.Handle, message, (System.IntPtr)(message == 0x0201 ? 1 : 0), (System.IntPtr)((5 << 16) | 5)) };
                typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, arguments);
            }
        }

        public void Dispose()
        {
            Shell.Dispose();
            // Reset after the shell is disposed, so anything written while it closes is deleted
            // too.
            TestSupport.ResetData();
        }
    }
}
