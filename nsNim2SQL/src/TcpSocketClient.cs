/*
 * Connects out to a remote host for a GenericTCP source and supervises that connection. The
 * constructor resolves the host:port setting and starts one TcpSocketClientThread, which holds the
 * socket and stream. The main loop calls CyclicCleanup each tick to age that thread's timeout and
 * keep-alive counters. Shutdown closes the socket and then waits for ThreadIsRunning to drop.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;


namespace nsNim2SQL
{
    public class TcpSocketClient
    {
        public const int ConnectionType_GenericTCP = 10;

        public int ConnectionType;
        public String Description;

        public int TimeOut;
        public int KeepAliveInterval;
        public int ReconnectInterval;
        public String DefaultEncoding;

        /// <summary>
        /// Set true before the worker thread starts so Shutdown waits for it; it stays false when
        /// no thread was created, letting Shutdown return at once.
        /// </summary>
        public bool ThreadIsRunning = false;

        public TcpClient tcpClient = null;
        public bool ThreadShouldRun = true;

        private TcpSocketClientThread ClientThread = null;
        public IPAddress ServerAddress;
        public int ServerPort;

        public TcpSocketClient(int iConnectionType, String sDescription, String sServerAddress, int iTimeOut, int iKeepAliveInterval, int iReconnectInterval)
        {
            ConnectionType = iConnectionType;
            Description = sDescription;
            TimeOut = iTimeOut;
            KeepAliveInterval = iKeepAliveInterval;
            ReconnectInterval = iReconnectInterval;
            DefaultEncoding = PrivateProfile.GetIniFileString(PrivateProfile.IniFileFullname(), sDescription, "DefaultEncoding", "");

            try
            {
                // Get address/port that we are supposed to connect to
                IPHostEntry hostInfo = Dns.GetHostEntry(PrivateProfile.Item(sServerAddress, 0, ':'));
                // Of all resolved addresses the last IPv4 one wins, since each match overwrites
                // the previous; IPv6 addresses are skipped.
                foreach (IPAddress address in hostInfo.AddressList)
                {
                    if (address.AddressFamily == AddressFamily.InterNetwork) 
                    {
                        ServerAddress = address;
                    }
                }
                
                // A non-numeric port makes int.Parse throw, which the catch below logs, so no
                // thread starts; a port outside 1..65535 or a host with no IPv4 address also
                // leaves ClientThread null.
                ServerPort = int.Parse(PrivateProfile.Item(sServerAddress, 1, ':'));

                if (ServerAddress != null)
                {
                    if (ServerPort > 0 && ServerPort < 65536)
                    {
                        // Create thread
                        ThreadIsRunning = true;
                        ClientThread = new TcpSocketClientThread(this);
                        (new Thread(new ThreadStart(ClientThread.RunThread))).Start();

                        Nim2SQL.SysLog.SysLog(Description + " - created connection for server " + sServerAddress);
                    }
                }
                else if (sServerAddress != "")
                {
                    Nim2SQL.SysLog.SysLog(Description + " - could not find address to socket client " + sServerAddress);
                }
            }
            catch (Exception e)
            {
                Nim2SQL.SysLog.SysLog(Description + " - could not create socket client thread: " + e.Message);
                return;
            }
        }

        /// <summary>
        /// Clears ThreadShouldRun, closes the worker's stream and socket under the same lock
        /// CyclicCleanup uses, then polls every 10 ms until ThreadIsRunning is false.
        /// </summary>
        public void Shutdown()
        {
            ThreadShouldRun = false;
            lock (this)
            {
                if (ClientThread != null)
                {
                    TCPHelper.CloseAndDeleteStreamAndSocket(ref ClientThread.networkStream, ref ClientThread.tcpClient);
                }
            }

            while (ThreadIsRunning == true)
            {
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Called every main-loop tick with the tick length, and acts only while the worker holds a
        /// socket and a stream. E.g. with TimeOut 60000 and 100 ms ticks, 600 ticks close the
        /// socket. The keep-alive sends a newline every KeepAliveInterval ms and restarts its own
        /// counter.
        /// </summary>
        public void CyclicCleanup(int iElapsedMillisecs)
        {
            lock (this)
            {
                if (ClientThread != null && ClientThread.tcpClient != null && ClientThread.networkStream != null)
                {
                    if (TimeOut > 0)
                    {
                        ClientThread.TimeoutTimer += iElapsedMillisecs;
                        if (ClientThread.TimeoutTimer >= TimeOut)
                        {
                            Nim2SQL.SysLog.SysLog(Description + " - closing socket (timeout)");
                            TCPHelper.CloseAndDeleteStreamAndSocket(ref ClientThread.networkStream, ref ClientThread.tcpClient);
                        }
                    }
                    if (KeepAliveInterval > 0)
                    {
                        ClientThread.KeepAliveTimer += iElapsedMillisecs;
                        if (ClientThread.KeepAliveTimer >= KeepAliveInterval)
                        {
                            ClientThread.SendString("\n");
                            ClientThread.KeepAliveTimer = 0;
                        }
                    }
                }
            }
        }
    }
}
