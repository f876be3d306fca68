using System;

namespace Torrimex.Navsuite.EventMediatorPublishableEvents
{
    /// <summary>
    /// Published when another console becomes the master node.
    /// </summary>
    public class MasterNodeChangedEventArgs : EventArgs
    {
        private readonly string _masterNodeName;
        private readonly string _previousMasterNodeName;

        /// <param name="masterNodeName">Name of the new master node.</param>
        /// <param name="previousMasterNodeName">Name of the master node before.</param>
        public MasterNodeChangedEventArgs(string masterNodeName, string previousMasterNodeName)
        {
            _masterNodeName = masterNodeName;
            _previousMasterNodeName = previousMasterNodeName;
        }

        /// <summary>
        /// Name of the new master node.
        /// </summary>
        public string MasterNodeName
        {
            get { return _masterNodeName; }
        }

        /// <summary>
        /// Name of the master node before.
        /// </summary>
        public string PreviousMasterNodeName
        {
            get { return _previousMasterNodeName; }
        }
    }
}
