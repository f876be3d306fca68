using System;
using System.Collections;

namespace Torrimex.Navsuite.ServerStatusTracking
{
    /// <summary>
    /// Status of one console on the network: its machine name and the master it follows.
    /// </summary>
    public class NodeStatusRegisterEntry
    {
        public NodeStatusRegisterEntry(string machineName, string masterNode)
        {
            MachineName = machineName;
            MasterNode = masterNode;
        }

        public string MachineName { get; private set; }

        /// <summary>
        /// The machine name of the master the console follows.
        /// </summary>
        public string MasterNode { get; private set; }
    }

    /// <summary>
    /// The result of the last master election: which node is master and whether this node is.
    /// </summary>
    public class MasterStatusChangedEventArgs : EventArgs
    {
        public MasterStatusChangedEventArgs(string masterNode, string thisNode, bool isMaster, DateTime time)
        {
            MasterNode = masterNode;
            ThisNode = thisNode;
            IsMaster = isMaster;
            Time = time;
        }

        public string MasterNode { get; private set; }

        public string ThisNode { get; private set; }

        public bool IsMaster { get; private set; }

        /// <summary>
        /// When the master was settled.
        /// </summary>
        public DateTime Time { get; private set; }
    }

    /// <summary>
    /// The consoles of the network and the master each follows. This console is known by its machine
    /// name; the master is settled at the start, from this node's configuration (NodeConfigHelper).
    /// </summary>
    public class NodeStatusRegister
    {
        private static readonly NodeStatusRegister _instance = new NodeStatusRegister();
        private readonly MasterStatusChangedEventArgs _lastMasterStatus;

        private NodeStatusRegister()
        {
            NodeConfigHelper config = NodeConfigHelper.Instance;
            _lastMasterStatus = new MasterStatusChangedEventArgs(config.MasterNode, Environment.MachineName, config.IsMaster, DateTime.Now);
        }

        public static NodeStatusRegister Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// This node may be elected master: it is the master its configuration names.
        /// </summary>
        public bool IsMasterNodeCandidate
        {
            get { return NodeConfigHelper.Instance.IsMaster; }
        }

        /// <summary>
        /// The result of the last master election.
        /// </summary>
        public MasterStatusChangedEventArgs LastMasterStatusChangedEventArgs
        {
            get { return _lastMasterStatus; }
        }

        /// <summary>
        /// The status of the known consoles (NodeStatusRegisterEntry), by machine name.
        /// </summary>
        public IDictionary GetNodeStatusTable()
        {
            Hashtable table = new Hashtable();
            table[Environment.MachineName] = new NodeStatusRegisterEntry(Environment.MachineName, _lastMasterStatus.MasterNode);
            return table;
        }
    }
}
