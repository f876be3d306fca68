/*
 * Shows, one row per IP address, the devices that answer a discovery request sent through
 * RemoteUpgradeProtocol. The protocol object is created only once the window handle exists, and
 * its client-detected event, raised off the UI thread, is passed to the UI thread with Invoke. An
 * answer adds a row unless a row keyed by that address is already listed. Refresh empties the list
 * and sends discovery again, and closing the form shuts the protocol down.
 */
using System;
using System.Net;
using System.Windows.Forms;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Navsuite.Applications.Dialog.NetworkModuleVersion
{
    public partial class TemporaryNetworkModuleVersionForm : Form
    {
        private RemoteUpgradeProtocol _RemoteUpgradeProtocol;

        public TemporaryNetworkModuleVersionForm()
        {
            InitializeComponent();

            // Setup waits for HandleCreated because the detection handler calls Invoke, which
            // needs the window handle to exist.
            this.HandleCreated += TemporaryNetworkModuleVersionForm_HandleCreated;
        }

        void TemporaryNetworkModuleVersionForm_HandleCreated(object sender, EventArgs e)
        {
            _RemoteUpgradeProtocol = new RemoteUpgradeProtocol();
            _RemoteUpgradeProtocol.OnClientDetected += _RemoteUpgradeProtocol_OnClientDetected;
            SendDiscovery();
        }

        /// <summary>
        /// Sends three discovery requests 10 ms apart, blocking the UI thread for about 20 ms;
        /// repeated answers are dropped by the address check in the GUI handler.
        /// </summary>
        private void SendDiscovery()
        {
            _RemoteUpgradeProtocol.SendDiscovery();
            System.Threading.Thread.Sleep(10);
            _RemoteUpgradeProtocol.SendDiscovery();
            System.Threading.Thread.Sleep(10);
            _RemoteUpgradeProtocol.SendDiscovery();
        }

        void _RemoteUpgradeProtocol_OnClientDetected(object sender, RemoteUpgradeProtocol.ClientDetectedEventArgs args)
        {
            // Invoke blocks the thread that raised the event until the row has been handled on the
            // UI thread.
            this.Invoke(new RemoteUpgradeProtocol.ClientDetectedHandler(RemoteUpgradeProtocol_OnClientDetected_OnGui), sender, args);
        }

        private void RemoteUpgradeProtocol_OnClientDetected_OnGui(object sender, RemoteUpgradeProtocol.ClientDetectedEventArgs args)
        {
            IPAddress ipaddress = args.detectedClient.remoteEndpoint.Address;
            string address = ipaddress.ToString();
            // ContainsKey matches the item Name, which is set to the address below, so only the
            // first answer from each address is shown.
            if (!lstNetworkDevices.Items.ContainsKey(address))
            {
                // Subitems follow the column collection order (IP, platform, OS, upgrader), not
                // the DisplayIndex swap that shows Platform first.
                string[] items = new string[] { address, args.platform, args.osVersion, args.upgraderVersion };
                ListViewItem lvitem = new ListViewItem(items);
                lvitem.Name = address;
                lstNetworkDevices.Items.Add(lvitem);
            }
        }

        void TemporaryNetworkModuleVersionForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            _RemoteUpgradeProtocol.Shutdown();
        }

        void btnRefresh_Click(object sender, EventArgs e)
        {
            lstNetworkDevices.Items.Clear();
            SendDiscovery();
        }

        void btnReturn_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
