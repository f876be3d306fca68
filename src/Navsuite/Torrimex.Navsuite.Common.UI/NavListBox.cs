using System.Drawing;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// Tree leaf showing one item of a key/text list. Pressing it opens the selection list over the value
    /// (a drop-down list, which keeps the keys while open); picking an item (a click, Enter or a second
    /// press) shows its text and raises ItemSelected with its key; Escape or leaving the list drops it.
    /// </summary>
    public class NavListBox : NavTreeLeaf
    {
        private string[,] _listKeyValues = new string[0, 2];
        private string _content = string.Empty;
        private string[,] _shown = new string[0, 2];
        private ComboBox _selection;
        private bool _filling;

        /// <summary>
        /// Raised with the key and text of a picked item.
        /// </summary>
        public event NavListboxItemSelectedEventHandler ItemSelected;

        /// <summary>
        /// The text shown; setting it raises no event.
        /// </summary>
        public string Content
        {
            get { return _content; }
            set { _content = value ?? string.Empty; Invalidate(); }
        }

        /// <summary>
        /// The items: [i, 0] the key, [i, 1] the text.
        /// </summary>
        public string[,] ListKeyValues
        {
            get { return _listKeyValues; }
            set { _listKeyValues = value ?? new string[0, 2]; }
        }

        /// <summary>
        /// Whether the selection list is open.
        /// </summary>
        public bool SelectionFormVisible
        {
            get { return EditorOpen; }
        }

        /// <summary>
        /// Greatest height of the open list (the tree's visible window); 0 for the list's own.
        /// </summary>
        internal int MaxSelectionHeight { get; set; }

        /// <summary>
        /// Fills the open selection list again from ListKeyValues, keeping the item picked in it.
        /// </summary>
        public void UpdateSelectionForm()
        {
            if (_selection == null)
            {
                return;
            }
            int index = _selection.SelectedIndex;
            string key = index >= 0 && index < _shown.GetLength(0) ? _shown[index, 0] : null;
            _shown = _listKeyValues;
            _filling = true;
            _selection.Items.Clear();
            int selected = -1;
            for (int i = 0; i < _listKeyValues.GetLength(0); i++)
            {
                _selection.Items.Add(_listKeyValues[i, 1]);
                if (key != null ? _listKeyValues[i, 0] == key : _listKeyValues[i, 1] == _content)
                {
                    selected = i;
                }
            }
            _selection.SelectedIndex = selected;
            _filling = false;
        }

        public override void Press()
        {
            if (EditorOpen)
            {
                Pick(_selection.SelectedIndex);
                return;
            }
            if (_listKeyValues.GetLength(0) == 0)
            {
                return;
            }
            if (_selection == null)
            {
                _selection = new ComboBox();
                _selection.DropDownStyle = ComboBoxStyle.DropDownList;
                _selection.SelectionChangeCommitted += delegate { if (!_filling) Pick(_selection.SelectedIndex); };
                _selection.KeyDown += Selection_KeyDown;
                _selection.Leave += delegate { CloseEditor(); };
            }
            _selection.SelectedIndex = -1;
            UpdateSelectionForm();
            if (MaxSelectionHeight > 0)
            {
                _selection.DropDownHeight = MaxSelectionHeight;
            }
            ShowEditor(_selection);
            if (_selection.Visible)
            {
                _selection.DroppedDown = true;
            }
        }

        /// <summary>
        /// Takes a picked item: shows its text and raises ItemSelected.
        /// </summary>
        protected virtual void OnItemPicked(string key, string text)
        {
            Content = text;
            if (ItemSelected != null)
            {
                ItemSelected(this, new NavListboxItemSelectedArgs(key, text));
            }
        }

        private void Pick(int index)
        {
            if (!EditorOpen || index < 0 || index >= _shown.GetLength(0))
            {
                return;
            }
            CloseEditor();
            OnItemPicked(_shown[index, 0], _shown[index, 1]);
        }

        private void Selection_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                Pick(_selection.SelectedIndex);
            }
            else if (e.KeyCode == Keys.Escape)
            {
                CloseEditor();
            }
            else
            {
                return;
            }
            e.Handled = e.SuppressKeyPress = true;
        }

        protected override void PaintValue(Graphics g, Rectangle bounds, Color foreColor)
        {
            TextRenderer.DrawText(g, _content + "  \u25BE", Font, new Rectangle(bounds.X + 4, bounds.Y, bounds.Width - 4, bounds.Height), foreColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
    }
}
