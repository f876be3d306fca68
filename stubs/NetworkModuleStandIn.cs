// Stand-in for the network modules (radar, sounder, SimNet gateway devices) that answer the discovery of
// RemoteUpgradeProtocol and of the remote-upgrade library: it listens for "HELLO" on UDP port 49500 of the
// loopback address and answers "SYSTEM INFO" with the versions and serial number of each module named in
// NetworkModules.txt, each from that module's own loopback address. Each module takes an upgrade file on
// TCP port 49501 of its address ("UPGRADE <length>" line, then the file): the file's first line is the
// version of the software it carries, which the module then reports as its OS version (in memory).
// Run: mono NavsuiteStubs.exe [modules file]

using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Torrimex.Navsuite.NetworkModuleUpgrader;

namespace Torrimex.Navsuite.Stubs
{
    /// <summary>
    /// The network modules on the loopback network, answering the discovery from their configured details.
    /// </summary>
    public class NetworkModuleStandIn : IDisposable
    {
        private readonly UdpClient _listener;

        private readonly List<Module> _modules = new List<Module>();
        private readonly Thread _thread;

        /// <summary>
        /// Starts answering for the modules of a file (lines "address, platform, OS version, upgrader
        /// version, serial number" separated by tabs; lines beginning with # are comments).
        /// </summary>
        public NetworkModuleStandIn(string modulesFile)
        {
            foreach (string line in File.ReadAllLines(modulesFile))
            {
                if (line.Trim().Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                _modules.Add(new Module(line.Split('\t')));
            }
            _listener = new UdpClient(new IPEndPoint(IPAddress.Loopback, RemoteUpgCore.DiscoveryPort));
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
            foreach (Module module in _modules)
            {
                module.Close();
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
                        foreach (Module module in _modules)
                        {
                            module.Answer(sender);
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
        /// One module: answers the discovery from its address and takes upgrade files there.
        /// </summary>
        private class Module
        {
            private readonly UdpClient _udp;
            private readonly TcpListener _upgrades;
            private readonly string[] _fields;

            public Module(string[] fields)
            {
                _fields = fields;
                IPAddress address = IPAddress.Parse(fields[0]);
                _udp = new UdpClient(new IPEndPoint(address, 0));
                _upgrades = new TcpListener(address, RemoteUpgCore.UpgradePort);
                _upgrades.Start();
                new Thread(TakeUpgrades) { IsBackground = true, Name = "NetworkModuleUpgrade" }.Start();
            }

            public void Answer(IPEndPoint discoverer)
            {
                string serial = _fields.Length > 4 ? _fields[4] : string.Empty;
                byte[] reply = Encoding.ASCII.GetBytes("SYSTEM INFO\n" + _fields[2] + "\n" + _fields[3] + "\n" + _fields[1] + "\n" + serial);
                _udp.Send(reply, reply.Length, discoverer);
            }

            public void Close()
            {
                _udp.Close();
                _upgrades.Stop();
            }

            private void TakeUpgrades()
            {
                try
                {
                    while (true)
                    {
                        using (TcpClient client = _upgrades.AcceptTcpClient())
                        try
                        {
                            NetworkStream stream = client.GetStream();
                            byte[] image = new byte[int.Parse(ReadLine(stream).Split(' ')[1])];
                            for (int read = 0; read < image.Length;)
                            {
                                int count = stream.Read(image, read, image.Length - read);
                                if (count == 0)
                                {
                                    throw new IOException("The upgrade file was cut short");
                                }
                                read += count;
                            }
                            string version = Encoding.ASCII.GetString(image).Split('\n')[0].Trim();
                            string answer = version.Length > 0 ? "DONE " + version : "FAIL The upgrade file names no version";
                            if (version.Length > 0)
                            {
                                _fields[2] = version;
                            }
                            byte[] bytes = Encoding.ASCII.GetBytes(answer + "\n");
                            stream.Write(bytes, 0, bytes.Length);
                        }
                        catch (IOException)
                        {
                            // The sender went away: the module keeps its software.
                        }
                    }
                }
                catch (SocketException)
                {
                    // The listener was stopped.
                }
                catch (ObjectDisposedException)
                {
                    // The listener was stopped.
                }
            }

            private static string ReadLine(Stream stream)
            {
                StringBuilder line = new StringBuilder();
                for (int b = stream.ReadByte(); b >= 0 && b != '\n'; b = stream.ReadByte())
                {
                    line.Append((char)b);
                }
                return line.ToString();
            }
        }

        /// <summary>
        /// Runs the stand-in until the process is stopped.
        /// </summary>
        public static void Main(string[] args)
        {
            using (new NetworkModuleStandIn(args.Length > 0 ? args[0] : DefaultModulesFile))
            {
                Console.WriteLine("Network modules answering on 127.0.0.1:{0} (Ctrl+C stops)", RemoteUpgCore.DiscoveryPort);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
