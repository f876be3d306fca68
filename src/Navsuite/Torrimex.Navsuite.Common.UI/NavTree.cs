using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// The System Setup tree: its branches stacked one row under the other, each expanded branch followed
    /// by its leaves. It is as high as the rows it shows; the dialog scrolls it within its visible window.
    /// Expanding or collapsing a branch lays the tree out again and raises ConfigurationChanged.
    /// </summary>
    public class NavTree : UserControl
    {
        private NavTreeBranch[] _branches = new NavTreeBranch[0];
        private Size _branchSize = new Size(300, 30);
        private Size _leafSize = new Size(300, 30);
        private Size _leafOffset = new Size(15, 0);
        private int _visibleWindowHeight;

        /// <summary>
        /// Raised with the number of rows shown after a branch expands or collapses.
        /// </summary>
        public event NavTreeConfigurationChangedEventHandler ConfigurationChanged;

        /// <summary>
        /// Size of a branch's title row.
        /// </summary>
        public Size BranchSize
        {
            get { return _branchSize; }
            set { _branchSize = value; }
        }

        /// <summary>
        /// Size of a leaf's row (before its indent).
        /// </summary>
        public Size LeafSize
        {
            set { _leafSize = value; }
        }

        /// <summary>
        /// Indent of the leaves (its width).
        /// </summary>
        public Size LeafOffset
        {
            set { _leafOffset = value; }
        }

        /// <summary>
        /// Height of the dialog's window on the tree: an open selection list is no higher.
        /// </summary>
        public int VisibleWindowHeight
        {
            set
            {
                _visibleWindowHeight = value;
                foreach (NavListBox box in Leaves<NavListBox>())
                {
                    box.MaxSelectionHeight = value;
                }
            }
        }

        /// <summary>
        /// Location of the dialog's window on the tree: the text boxes' EditFormLocation.
        /// </summary>
        public Point VisibleWindowLocation
        {
            set
            {
                foreach (NavTextBoxBase box in Leaves<NavTextBoxBase>())
                {
                    box.EditFormLocation = value;
                }
            }
        }

        /// <summary>
        /// Number of rows shown: branch titles and the leaves of the expanded branches.
        /// </summary>
        public int NumItemsVisible
        {
            get { return GetNumItemsVisible(); }
        }

        /// <summary>
        /// Number of rows shown: branch titles and the leaves of the expanded branches.
        /// </summary>
        public int GetNumItemsVisible()
        {
            return _branches.Sum(branch => branch.VisibleRowCount);
        }

        /// <summary>
        /// Sets the branches of the tree, in order, and lays them out.
        /// </summary>
        public void SetBranches(NavTreeBranch[] branches)
        {
            foreach (NavTreeBranch branch in _branches)
            {
                branch.ExpandedChanged -= Branch_ExpandedChanged;
            }
            Controls.Clear();
            _branches = branches;
            foreach (NavTreeBranch branch in _branches)
            {
                branch.ExpandedChanged += Branch_ExpandedChanged;
                Controls.Add(branch);
            }
            VisibleWindowHeight = _visibleWindowHeight;
            SetBranchSizesAndLocations();
        }

        /// <summary>
        /// Lays the branches out one under the other with the branch and leaf sizes.
        /// </summary>
        public void SetBranchSizesAndLocations()
        {
            int top = 0;
            foreach (NavTreeBranch branch in _branches)
            {
                branch.Arrange(_branchSize.Width, _branchSize.Height, _leafSize, _leafOffset.Width);
                branch.Location = new Point(0, top);
                top += branch.Height;
            }
            Height = top;
        }

        private T[] Leaves<T>() where T : Control
        {
            return _branches.SelectMany(branch => branch.Controls.OfType<T>()).ToArray();
        }

        private void Branch_ExpandedChanged(object sender, System.EventArgs e)
        {
            SetBranchSizesAndLocations();
            if (ConfigurationChanged != null)
            {
                ConfigurationChanged(this, new NavTreeConfigurationChangedArgs(GetNumItemsVisible()));
            }
        }
    }
}
