using System;

namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// Raised by a NavTree when a branch is expanded or collapsed.
    /// </summary>
    public delegate void NavTreeConfigurationChangedEventHandler(object sender, NavTreeConfigurationChangedArgs e);

    /// <summary>
    /// Arguments of NavTreeConfigurationChangedEventHandler: the rows the tree now shows.
    /// </summary>
    public class NavTreeConfigurationChangedArgs : EventArgs
    {
        private readonly int _branchVisibleRowCount;

        /// <param name="branchVisibleRowCount">Number of rows shown: branch titles and the leaves of the expanded branches.</param>
        public NavTreeConfigurationChangedArgs(int branchVisibleRowCount)
        {
            _branchVisibleRowCount = branchVisibleRowCount;
        }

        /// <summary>
        /// Number of rows shown: branch titles and the leaves of the expanded branches.
        /// </summary>
        public int BranchVisibleRowCount
        {
            get { return _branchVisibleRowCount; }
        }
    }
}
