using System;
using System.Collections;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Common.UI;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.Applications.Dialog.SetUp
{
    /// <summary>
    /// Grid dialog of an AIS list: each row of the list (its key, then its cells) becomes a grid row,
    /// and the row of the selected key stays selected. The AIS handler's updates come on its own thread;
    /// the grid is refilled on the GUI thread.
    /// </summary>
    public abstract class AISListScrollingGridDialog : NavScrollingGridDialog
    {
        private delegate void UpdateAISListDelegate(ArrayList rows, string selectedKey);

        protected AISListScrollingGridDialog(string key, params string[] headerKeys) : base(key)
        {
            GridInitialise(headerKeys.Length, 45);
            GridAddHeaderRow(string.Empty, Array.ConvertAll(headerKeys, LT.Get));
        }

        /// <summary>
        /// Shows the rows of the list, each a string[] of its key and its cells.
        /// </summary>
        public void UpdateAISList(ArrayList rows, string selectedKey)
        {
            SingletonApplicationContext.Invoke(new UpdateAISListDelegate(Fill), false, new object[] { rows, selectedKey });
        }

        private void Fill(ArrayList rows, string selectedKey)
        {
            GridDeleteAllRows();
            int selectedIndex = -1;
            foreach (string[] row in rows)
            {
                if (row[0] == selectedKey)
                {
                    selectedIndex = GridRows().Length;
                }
                GridAddRow(row[0], (string[])new ArrayList(row).GetRange(1, row.Length - 1).ToArray(typeof(string)));
            }
            if (selectedIndex >= 0)
            {
                GridToggleRow(selectedIndex);
            }
        }
    }

    /// <summary>
    /// The list of the AIS targets.
    /// </summary>
    public class AISSourcesScrollingGridDialog : AISListScrollingGridDialog
    {
        public AISSourcesScrollingGridDialog() : base("_dialogAISList", "Name", "Range", "Bearing", "CPA", "TCPA")
        {
            DialogTitle = LT.Get("AIS List");
        }
    }

    /// <summary>
    /// The list of the AIS safety-related messages.
    /// </summary>
    public class AISSafeMessagesScrollingGridDialog : AISListScrollingGridDialog
    {
        public AISSafeMessagesScrollingGridDialog() : base("_dialogAISMessagesList", "Time", "Sender", "Message")
        {
            DialogTitle = LT.Get("AIS Safety Msgs");
        }
    }
}
