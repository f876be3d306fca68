using System;
using Torrimex.Navsuite.Common;

namespace Torrimex.Navsuite.ServerStatusTracking
{
    /// <summary>
    /// This node's configuration of the master: a display is its own master unless the MasterNode
    /// setting names another node.
    /// </summary>
    public class NodeConfigHelper
    {
        private static readonly NodeConfigHelper _instance = new NodeConfigHelper();

        private NodeConfigHelper()
        {
        }

        public static NodeConfigHelper Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The machine name of the master node.
        /// </summary>
        public string MasterNode
        {
            get { return string.IsNullOrEmpty(AppSettingsHelper.MasterNode) ? Environment.MachineName : AppSettingsHelper.MasterNode; }
        }

        /// <summary>
        /// This node is the master.
        /// </summary>
        public bool IsMaster
        {
            get { return string.Equals(MasterNode, Environment.MachineName, StringComparison.OrdinalIgnoreCase); }
        }
    }
}
