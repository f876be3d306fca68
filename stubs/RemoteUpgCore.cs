// Stand-in for Torrimex's wrapper of the native remote-upgrade library (RemoteUpg.dll), which finds the
// network modules (radar, sounder, SimNet) and flashes their software. Like the library it sends the
// discovery HELLO over UDP (to the NetworkModuleDiscoveryAddress setting, else the broadcast address),
// reports each module answering SYSTEM INFO, and sends an upgrade file to a module over TCP, reporting
// the progress and the module's answer through the callbacks it was given (on its own threads).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace Torrimex.Navsuite.NetworkModuleUpgrader
{
    public static class RemoteUpgCore
    {
        /// <summary>Port the modules listen on for the discovery.</summary>
        public const int DiscoveryPort = 49500;

        /// <summary>Port the modules take upgrade files on.</summary>
        public const int UpgradePort = 49501;

        private const int ChunkSize = 4096;

        public delegate void DetectedDeviceHandler(int handle, ref DeviceDetails details);
        public delegate void FeedbackHandler(int handle, int severity, string msg);
        public delegate void TransferProgressHandler(int handle, int progress, int total);

        /// <summary>
        /// A module that answered the discovery.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct DeviceDetails
        {
            public string address;
            public string platformType;
            public string osVersion;
            public string serialNum;
            public string softwareVersion;
        }

        /// <summary>
        /// The callbacks of a session.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct InstallCallbacks
        {
            public DetectedDeviceHandler detectedDeviceHandler;
            public TransferProgressHandler transferProgressHandler;
            public FeedbackHandler feedbackHandler;
        }

        /// <summary>Feedback severities.</summary>
        public const int SeverityError = 1, SeverityInfo = 2, SeverityTransferCompleted = 4;

        private static readonly Dictionary<int, Session> _sessions = new Dictionary<int, Session>();
        private static int _lastHandle;

        /// <summary>
        /// Opens a session with its callbacks; returns its handle.
        /// </summary>
        public static int RU_Init(ref InstallCallbacks callbacks)
        {
            lock (_sessions)
            {
                int handle = ++_lastHandle;
                _sessions[handle] = new Session(handle, callbacks);
                return handle;
            }
        }

        /// <summary>
        /// Sends the discovery; each module answering is reported to detectedDeviceHandler.
        /// </summary>
        public static void RU_DiscoverDevices(int handle)
        {
            string address = ConfigurationManager.AppSettings["NetworkModuleDiscoveryAddress"];
            IPAddress target = string.IsNullOrEmpty(address) ? IPAddress.Broadcast : IPAddress.Parse(address);
            byte[] hello = Encoding.ASCII.GetBytes("HELLO\n");
            Get(handle).Udp.Send(hello, hello.Length, new IPEndPoint(target, DiscoveryPort));
        }

        /// <summary>
        /// Starts sending an upgrade file to the module at an address; returns at once (0).
        /// </summary>
        public static int RU_UpgradeDevice(int handle, string deviceAddress, string upgradeFile)
        {
            Session session = Get(handle);
            new Thread(() => session.Upgrade(deviceAddress, upgradeFile)) { IsBackground = true, Name = "RemoteUpgrade" }.Start();
            return 0;
        }

        /// <summary>
        /// Closes a session.
        /// </summary>
        public static void RU_Shutdown(int handle)
        {
            lock (_sessions)
            {
                Session session;
                if (_sessions.TryGetValue(handle, out session))
                {
                    _sessions.Remove(handle);
                    session.Udp.Close();
                }
            }
        }

        private static Session Get(int handle)
        {
            lock (_sessions)
            {
                return _sessions[handle];
            }
        }

        private class Session
        {
            private readonly int _handle;
            private readonly InstallCallbacks _callbacks;
            public readonly UdpClient Udp = new UdpClient(new IPEndPoint(IPAddress.Any, 0)) { EnableBroadcast = true };

            public Session(int handle, InstallCallbacks callbacks)
            {
                _handle = handle;
                _callbacks = callbacks;
                new Thread(Listen) { IsBackground = true, Name = "RemoteUpgradeDiscovery" }.Start();
            }

            private void Listen()
            {
                try
                {
                    while (true)
                    {
                        IPEndPoint source = new IPEndPoint(IPAddress.Any, 0);
                        string[] reply = Encoding.ASCII.GetString(Udp.Receive(ref source)).Split('\n');
                        if (reply[0] == "SYSTEM INFO" && reply.Length >= 5)
                        {
                            DeviceDetails details = new DeviceDetails
                            {
                                address = source.Address.ToString(), osVersion = reply[1], softwareVersion = reply[2],
                                platformType = reply[3], serialNum = reply[4]
                            };
                            _callbacks.detectedDeviceHandler(_handle, ref details);
                        }
                    }
                }
                catch (SocketException)
                {
                    // The session was shut down.
                }
                catch (ObjectDisposedException)
                {
                    // The session was shut down.
                }
            }

            public void Upgrade(string deviceAddress, string upgradeFile)
            {
                try
                {
                    byte[] image = File.ReadAllBytes(upgradeFile);
                    _callbacks.feedbackHandler(_handle, SeverityInfo, "Sending " + Path.GetFileName(upgradeFile));
                    using (TcpClient client = new TcpClient())
                    {
                        client.Connect(IPAddress.Parse(deviceAddress), UpgradePort);
                        NetworkStream stream = client.GetStream();
                        byte[] header = Encoding.ASCII.GetBytes("UPGRADE " + image.Length + "\n");
                        stream.Write(header, 0, header.Length);
                        for (int sent = 0; sent < image.Length;)
                        {
                            int count = Math.Min(ChunkSize, image.Length - sent);
                            stream.Write(image, sent, count);
                            sent += count;
                            _callbacks.transferProgressHandler(_handle, sent, image.Length);
                        }
                        string answer = new StreamReader(stream, Encoding.ASCII).ReadLine() ?? "FAIL no answer";
                        if (answer.StartsWith("DONE"))
                        {
                            _callbacks.feedbackHandler(_handle, SeverityTransferCompleted, answer.Substring(4).Trim());
                        }
                        else
                        {
                            _callbacks.feedbackHandler(_handle, SeverityError, answer.Substring(4).Trim());
                        }
                    }
                }
                catch (Exception e)
                {
                    _callbacks.feedbackHandler(_handle, SeverityError, e.Message);
                }
            }
        }
    }
}
