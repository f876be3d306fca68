// Stand-in for the network modules (radar, sounder, SimNet gateway devices) that answer the discovery of
// RemoteUpgradeProtocol: it listens for "HELLO" on UDP port 49500 of the loopback address and answers
// "SYSTEM INFO" with the versions of each module named in NetworkModules.txt, each from that module's own
// loopback address. Run: mono NavsuiteStubs.exe [modules file]

using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Torrimex.Navsuite.Stubs
{
    /// <summary>
    /// The network modules on the loopback network, answering the discovery from their configured details.
    /// </summary>
    public class NetworkModuleStandIn : IDisposable
    {
        private const int TargetPort = 49500;

        private readonly UdpClient _listener;
        private readonly List<KeyValuePair<UdpClient, byte[]>> _modules = new List<KeyValuePair<UdpClient, byte[]>>();
        private readonly Thread _thread;

        /// <summary>
        /// Starts answering for the modules of a file (lines "address, platform, OS version, upgrader
        /// version" separated by tabs; lines beginning with # are comments).
        /// </summary>
        public NetworkModuleStandIn(string modulesFile)
        {
            foreach (string line in File.ReadAllLines(modulesFile))
            {
                if (line.Trim().Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                string[] fields = line.Split('\t');
                UdpClient module = new UdpClient(new IPEndPoint(IPAddress.Parse(fields[0]), 0));
                string reply = "SYSTEM INFO\n" + fields[2] + "\n" + fields[3] + "\n" + fields[1];
                _modules.Add(new KeyValuePair<UdpClient, byte[]>(module, Encoding.ASCII.GetBytes(reply)));
            }
            _listener = new UdpClient(new IPEndPoint(IPAddress.Loopback, TargetPort));
            _thread = new Thread(Listen) { IsBackground = true, Name = "NetworkModuleStandIn" };
            _thread.Start();
        }

        /// <summary>
        /// The modules file in the program's folder.
        /// </summary>
        public static string DefaultModulesFile
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NetworkModules.txt"); }
        }

        /// <summary>
        /// Stops answering and frees the ports.
        /// </summary>
        public void Dispose()
        {
            _listener.Close();
            foreach (KeyValuePair<UdpClient, byte[]> module in _modules)
            {
                module.Key.Close();
            }
            _thread.Join(1000);
        }

        private void Listen()
        {
            try
            {
                while (true)
                {
                    IPEndPoint sender = new IPEndPoint(IPAddress.Any, 0);
                    string request = Encoding.ASCII.GetString(_listener.Receive(ref sender));
                    if (request.Split('\n')[0] == "HELLO")
                    {
                        foreach (KeyValuePair<UdpClient, byte[]> module in _modules)
                        {
                            module.Key.Send(module.Value, module.Value.Length, sender);
                        }
                    }
                }
            }
            catch (SocketException)
            {
                // The listener was closed.
            }
            catch (ObjectDisposedException)
            {
                // The listener was closed.
            }
        }

        /// <summary>
        /// Runs the stand-in until the process is stopped.
        /// </summary>
        public static void Main(string[] args)
        {
            using (new NetworkModuleStandIn(args.Length > 0 ? args[0] : DefaultModulesFile))
            {
                Console.WriteLine("Network modules answering on 127.0.0.1:{0} (Ctrl+C stops)", TargetPort);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
