/*
 * Lets the program find network modules over UDP and read back their reported versions. The
 * constructor binds a UdpClient to local port 49600 and starts a background thread that receives
 * datagrams until a shared running flag is cleared. SendDiscovery sends a "HELLO" line to the
 * configured discovery address on port 49500. A reply whose first line is "SYSTEM INFO" raises
 * OnClientDetected on the listener thread, carrying the sender's endpoint and up to three further
 * lines. Shutdown clears the flag and then sends a datagram to its own port, so the blocked
 * Receive returns and the thread can be joined.
 */
using System;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Runtime.CompilerServices;
using Torrimex.Navsuite.Common;

namespace Torrimex.Navsuite.Applications.Dialog.NetworkModuleVersion
{
    public class RemoteUpgradeProtocol
    {
        /// <summary>
        /// Shutdown sends its wake-up datagram to loopback on this same port, so the bound port and
        /// the wake-up target must stay equal.
        /// </summary>
        private const int LocalPort=49600;
		private const int TargetPort=49500;
		
		private Thread listenThread = null;
		private bool listenThreadRunning=false;
		
		public RemoteUpgradeProtocol()
		{
			udpClient = new UdpClient(new IPEndPoint(IPAddress.Any,LocalPort));
			// The flag is set before Start so the loop's first check passes.
			listenThreadRunning = true;
			listenThread = new Thread(new ThreadStart(ListenThreadEntry));
			listenThread.Start();
		}
		
		public void Shutdown()
		{
			// The flag is cleared before the wake-up send, so the "CLOSE" datagram is dropped by
			// the listener's re-check instead of being parsed, and the loop then exits.
			listenThreadRunning = false;
			byte[] dataToSend;
			dataToSend = ASCIIEncoding.ASCII.GetBytes("CLOSE");
			udpClient.Send(dataToSend,dataToSend.Length,new IPEndPoint(IPAddress.Loopback,LocalPort));
			// Joining before Close means the thread has left its loop before the socket it reads
			// from is closed.
			listenThread.Join();
			udpClient.Close();
		}
		
		public void SendDiscovery()
		{
			string sendData = "";
			sendData += "HELLO" + "\n";
			byte[] dataToSend;
			dataToSend=ASCIIEncoding.ASCII.GetBytes(sendData);
			udpClient.Send(dataToSend,dataToSend.Length,new IPEndPoint(AppSettingsHelper.NetworkModuleDiscoveryAddress,TargetPort));
		}

		public class RemoteClient
		{
			public IPEndPoint remoteEndpoint;
			public RemoteClient()
			{
			}

			public RemoteClient(IPEndPoint ep)
			{
				remoteEndpoint = ep;
			}
		}

		public class ClientDetectedEventArgs:EventArgs
		{
			public RemoteClient detectedClient;
			public string osVersion;
			public string upgraderVersion;
			public string platform;
			
			public ClientDetectedEventArgs()
			{
			}
		}

		public delegate void ClientDetectedHandler(object sender, ClientDetectedEventArgs args);

		/// <summary>
		/// The add and remove accessors are synchronized on the instance. ProcessReceivedData
		/// copies this field into a local before its null check, so a removal in between cannot
		/// turn the checked value into null.
		/// </summary>
		ClientDetectedHandler clientDetectedHandlers;

		public event ClientDetectedHandler OnClientDetected
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add{
				clientDetectedHandlers+=value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				clientDetectedHandlers-=value;
			}
		}


		private UdpClient udpClient;

		private void ListenThreadEntry()
		{
			ThreadMonitor.LogThreadID(Thread.CurrentThread,"NetworkModuleVersion/ListenThread");
			IPEndPoint iep = new IPEndPoint (IPAddress.Any,0);
			while (listenThreadRunning)
			{
				byte [] receiveBytes = new byte [1000];

				try
				{
					receiveBytes = udpClient.Receive(ref iep);
				}
				catch (SocketException)
				{
					// A socket error skips the datagram and goes back to the flag check, so the
					// thread ends once Shutdown has cleared the flag.
					continue;
				}
				// This re-check after the blocking Receive keeps Shutdown's own datagram from
				// being processed.
				if(listenThreadRunning)
				{
					ProcessReceivedData(receiveBytes,iep);
				}
			}
		}

		/// <summary>
		/// The ASCII text is split on '\n', and only the first part selects a case. For example,
		/// "SYSTEM INFO\nA\nB\nC" gives osVersion A, upgraderVersion B and platform C, while
		/// "SYSTEM INFO\nA" leaves the last two null. Any other first line is ignored.
		/// </summary>
		private void ProcessReceivedData(byte[] data, IPEndPoint src)
		{
			RemoteClient one_that_spoke = new RemoteClient();
			one_that_spoke.remoteEndpoint = src;

			string rdata = ASCIIEncoding.ASCII.GetString(data);
			string[] args;

			args = rdata.Split(new char[]{'\n'});

			switch(args[0])
			{
				case ("SYSTEM INFO") :
				{
					ClientDetectedEventArgs cdea = new ClientDetectedEventArgs();
					one_that_spoke.remoteEndpoint = src;
					cdea.detectedClient = one_that_spoke;
					if(args.Length >= 2) cdea.osVersion = args[1];
					if(args.Length >= 3) cdea.upgraderVersion = args[2];
					if(args.Length >= 4) cdea.platform = args[3];
					ClientDetectedHandler handlers = clientDetectedHandlers;
					if(handlers!=null)
						handlers(this,cdea);
					break;
				}

						
			}
		}
    }
}
