/*
 * Listens for incoming TCP connections from alarm senders or from the setup program and turns the
 * received bytes into text lines. Each TcpSocketServer owns a listener and a list of
 * TcpSocketServerThread objects. One thread waits in AcceptTcpClient, and once it has a client it
 * starts the next waiting thread, so the list holds a pending acceptor plus one entry per open
 * connection. Threads remove themselves from the list when they end, and Shutdown waits for that.
 * The main loop drives per-connection timeouts and keep-alives through CyclicCleanup, and static
 * helpers convert encoded text.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;


namespace nsNim2SQL
{
    public class TcpSocketServer
    {
        public const int ConnectionType_TCPAlarmReceiver = 1;
        public const int ConnectionType_Nim2SQLClient = 99;

        public int ConnectionType;
        public String Description;

        public int ListenPort;

        public int TimeOut;
        public int KeepAliveInterval;
        public String DefaultEncoding;

        /// <summary>
        /// Holds TcpSocketServerThread objects; in this file it is read and changed only under lock
        /// on the owning server, by the constructor, the accept threads, CyclicCleanup and
        /// Shutdown.
        /// </summary>
        public ArrayList ServerSockets = new ArrayList();

        public TcpListener listener;
        /// <summary>
        /// Cleared by Shutdown; read by the reader loops and by the failed-accept path.
        /// </summary>
        public bool ThreadsShouldRun = true;

        public TcpSocketServer(int iConnectionType, String sDescription, int iListenPort, int iTimeOut, int iKeepAliveInterval)
        {
            // Constructor
            ConnectionType = iConnectionType;
            Description = sDescription;
            ListenPort = iListenPort;
            TimeOut = iTimeOut;
            KeepAliveInterval = iKeepAliveInterval;
            DefaultEncoding = PrivateProfile.GetIniFileString(PrivateProfile.IniFileFullname(), sDescription, "DefaultEncoding", "");

            // An out-of-range port, such as the 0 from a missing setting, leaves listener null and
            // ServerSockets empty, so CyclicCleanup has nothing to do and Shutdown returns at
            // once.
            if (iListenPort < 1 || iListenPort > 65535)
            {
                Nim2SQL.SysLog.SysLog(Description + " - is not in use (portnumber is invalid)");
                return;
            }

            try
            {
                // Create listenerobject; the setup connection listens only on the address that the
                // setup program connects to (General/Nim2SQLAddress)
                IPAddress ListenAddress = IPAddress.Any;
                if (ConnectionType == ConnectionType_Nim2SQLClient)
                {
                    // Resolves the host part of the setting and takes the last IPv4 address,
                    // falling back to loopback when none is IPv4; resolution failures raised as
                    // SocketException are logged by the catch below.
                    ListenAddress = Array.FindLast(Dns.GetHostAddresses(PrivateProfile.Item(PrivateProfile.GetIniFileString(PrivateProfile.IniFileFullname(), "General", "Nim2SQLAddress", ""), 0, ':')), a => a.AddressFamily == AddressFamily.InterNetwork) ?? IPAddress.Loopback;
                }
                listener = new TcpListener(ListenAddress, ListenPort);
                listener.Start();

                // Create an object/thread
                lock (this)
                {
                    // Only the first accept thread is started here; each later one is started by
                    // the thread before it once that thread has a client.
                    TcpSocketServerThread NewServerSocket = new TcpSocketServerThread(this);
                    (new Thread(new ThreadStart(NewServerSocket.RunThread))).Start();
                    ServerSockets.Add(NewServerSocket);
                }
                Nim2SQL.SysLog.SysLog(Description + " - listening for connection attemps at port " + ListenPort);
            }
            catch (SocketException e)
            {
                Nim2SQL.SysLog.SysLog(Description + " - could not create socket server thread: " + e.Message);
            }
        }

        /// <summary>
        /// Stopping the listener makes the waiting AcceptTcpClient throw, and closing each stream
        /// ends the blocked reads, so every thread reaches the end of RunThread and removes itself;
        /// the loop below polls every 10 ms until the list is empty. ThreadsShouldRun is cleared
        /// first so a failing acceptor starts no replacement.
        /// </summary>
        public void Shutdown()
        {
            bool bLoop = true;

            ThreadsShouldRun = false;
            lock (this)
            {
                if (listener != null)
                {
                    listener.Stop();
                }

                // Close all client connections
                foreach (TcpSocketServerThread serverSocket in ServerSockets)
                {
                    TCPHelper.CloseAndDeleteStreamAndSocket(ref serverSocket.networkStream, ref serverSocket.tcpClient);
                    if (serverSocket.tcpClient != null)
                    {
                        serverSocket.tcpClient.Close();
                    }
                }
            }

            while (bLoop == true)
            {
                lock (this)
                {
                    bLoop = ServerSockets.Count > 0;
                }
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Ages every connected thread's counters by the tick length; threads still waiting for a
        /// client are skipped because their stream is null. RunThread zeroes TimeoutTimer on each
        /// read, so TimeOut measures silence: TimeOut 30000 with 100 ms ticks closes a link after
        /// 300 quiet ticks.
        /// </summary>
        public void CyclicCleanup(int iElapsedMillisecs)
        {
            lock (this)
            {
                foreach (TcpSocketServerThread serverSocket in ServerSockets)
                {
                    if (serverSocket.tcpClient != null && serverSocket.networkStream != null)
                    {
                        if (TimeOut > 0)
                        {
                            serverSocket.TimeoutTimer += iElapsedMillisecs;
                            if (serverSocket.TimeoutTimer >= TimeOut)
                            {
                                Nim2SQL.SysLog.SysLog(Description + " - closing socket (timeout)");
                                TCPHelper.CloseAndDeleteStreamAndSocket(ref serverSocket.networkStream, ref serverSocket.tcpClient);
                            }
                        }
                        if (KeepAliveInterval > 0)
                        {
                            serverSocket.KeepAliveTimer += iElapsedMillisecs;
                            if (serverSocket.KeepAliveTimer >= KeepAliveInterval)
                            {
                                // The keep-alive is a single newline; SendString closes the
                                // connection itself if the write fails.
                                serverSocket.SendString("\n");
                                serverSocket.KeepAliveTimer = 0;
                            }
                        }
                    }
                }
            }
        }
    }



    /// <summary>
    /// One per accept slot: it first waits for a client, then reads that client's lines until the
    /// peer closes, an error occurs or the server stops.
    /// </summary>
    class TcpSocketServerThread
    {
        /// <summary>
        /// Capacity of the line buffer; a line that reaches this length without a newline is
        /// dropped.
        /// </summary>
        private const int BUFLENGTH = 4096;
        private byte[] inBuffer = new byte[BUFLENGTH];
        public TcpSocketServer SocketServer;
        public TcpClient tcpClient;

        public NetworkStream networkStream;
        public int TimeoutTimer;
        public int KeepAliveTimer;
        /// <summary>
        /// Count of buffered bytes not yet consumed as a complete line, carried over between reads.
        /// </summary>
        private int inBufferLength;

        public System.Text.Encoding encoding;
        private String inString;

        /// <summary>
        /// Remote end as ip:port, filled after accept; callers split off the port with Item(..., 0,
        /// ':').
        /// </summary>
        public String sClientIP = "";


        public TcpSocketServerThread(TcpSocketServer tssSocketServer)
        {
            SocketServer = tssSocketServer;
        }
        /// <summary>
        /// Encodes with this connection's encoding and writes under lock on this thread object, so
        /// keep-alives from the main loop and replies from the reader do not interleave. Returns
        /// false when no stream is open or the write failed; a failed write also closes the stream
        /// and socket.
        /// </summary>
        public bool SendString(String SendString)
        {
            bool bSent = false;
            byte[] SendBytes;

            lock (this)
            {
                if (networkStream != null)
                {
                    try
                    {
                        SendBytes = encoding.GetBytes(SendString);
                        // Traffic on the setup connection is kept out of the debug log; all other
                        // sends are logged there before writing.
                        if (SocketServer.ConnectionType != TcpSocketServer.ConnectionType_Nim2SQLClient)
                        {
                            Nim2SQL.SysLog.Debug(SysLogAndDebug.Direction_Nim2SQL2TcpClient, SocketServer.Description, sClientIP, SendBytes, 0, SendBytes.GetLength(0), null);
                        }
                        networkStream.Write(SendBytes, 0, SendBytes.GetLength(0));
                        bSent = true;
                    }
                    catch (System.Exception e)
                    {
                        TCPHelper.CloseAndDeleteStreamAndSocket(ref networkStream, ref tcpClient);
                        Nim2SQL.SysLog.SysLog(SocketServer.Description + " - could not send data: " + e.Message);
                    }
                }
            }
            return bSent;
        }

        public void RunThread()
        {
            // Records whether this thread has already handed off to the next acceptor, so the
            // catch block does not start a second one.
            bool bNextAcceptStarted = false;
            try
            {
                // Accept data and feed it to the event queue. 
                tcpClient = SocketServer.listener.AcceptTcpClient();

                // Done under the server lock because CyclicCleanup and Shutdown enumerate
                // ServerSockets; the timers are zeroed before the stream is set, so they start
                // from 0 when CyclicCleanup first sees the connection.
                lock (SocketServer)
                {
                    TimeoutTimer = 0;
                    KeepAliveTimer = 0;

                    networkStream = tcpClient.GetStream();

                    TcpSocketServerThread NewServerSocket = new TcpSocketServerThread(SocketServer);
                    (new Thread(new ThreadStart(NewServerSocket.RunThread))).Start();
                    SocketServer.ServerSockets.Add(NewServerSocket);
                    bNextAcceptStarted = true;
                }


                if (networkStream != null)
                {
                    try
                    {
                        // IBM437 is the fallback: if the configured DefaultEncoding cannot be
                        // resolved, the second call throws, the catch swallows it and IBM437
                        // stays.
                        encoding = Encoding.GetEncoding("IBM437");
                        encoding = Encoding.GetEncoding(SocketServer.DefaultEncoding);
                    }
                    catch
                    {
                    }
                    sClientIP = ((IPEndPoint)tcpClient.Client.RemoteEndPoint).Address.ToString() + ":" + ((IPEndPoint)tcpClient.Client.RemoteEndPoint).Port;

                    // The setup client always gets IBM437 and, while the syslog object is locked,
                    // a full replay: the source list, buffered debug lines, syslog lines and
                    // alarm-log lines, each block opened by a ..._CLEAR line and closed by
                    // ..._REFILLED.
                    if (SocketServer.ConnectionType == TcpSocketServer.ConnectionType_Nim2SQLClient)
                    {
                        encoding = Encoding.GetEncoding("IBM437");
                        lock (Nim2SQL.SysLog)
                        {
                            SendString("DEBUG_CLEAR\r\n");
                            foreach (String sSourceOrDestination in Nim2SQL.SysLog.DebugSourceOrDestinations)
                            {
                                SendString("DEBUG_ADD_SOURCEORDESTINATION\t");
                                SendString(sSourceOrDestination);
                                SendString("\r\n");
                            }
                            foreach (String sLine in Nim2SQL.SysLog.sDebugLines)
                            {
                                SendString(sLine);
                            }
                            SendString("DEBUG_REFILLED\r\n");

                            SendString("SYSLOG_CLEAR\r\n");
                            foreach (String sLine in Nim2SQL.SysLog.sSysLogLines)
                            {
                                SendString(sLine);
                            }
                            SendString("SYSLOG_REFILLED\r\n");

                            SendString("ALARMLOG_CLEAR\r\n");
                            foreach (string sLine in Nim2SQL.SysLog.sAlarmLogLines)
                            {
                                SendString(sLine);
                            }
                            SendString("ALARMLOG_REFILLED\r\n");
                        }
                    }
                    else
                    {
                        try
                        {
                            // Look up the encoding configured for this client address
                            string BestMatchingIP = PrivateProfile.GetBestMatchingIP(PrivateProfile.IniFileFullname(PrivateProfile.INIFILE_FILTER), "Conversion", PrivateProfile.Item(sClientIP, 0, ':'));
                            if (BestMatchingIP != "")
                            {
                                // The Conversion entry for the best-matching address holds
                                // |-separated fields, and field 2 names the encoding; an unknown
                                // name throws, is logged, and the earlier encoding stays.
                                String sEncoding = PrivateProfile.Item(PrivateProfile.GetIniFileString(PrivateProfile.IniFileFullname(PrivateProfile.INIFILE_FILTER), "Conversion", BestMatchingIP, ""), 2, '|');
                                encoding = Encoding.GetEncoding(sEncoding);
                            }
                        }
                        catch
                        (System.Exception e)
                        {
                            Nim2SQL.SysLog.SysLog(SocketServer.Description + " - encoding could not be applied, error: " + e.Message);
                        }
                    }

                    Nim2SQL.SysLog.SysLog(SocketServer.Description + " - klient " + sClientIP + " connected, using encoding " + encoding.HeaderName);

                    while (SocketServer.ThreadsShouldRun == true)
                    {
                        // Reads into the free tail of the buffer after any partial line; zero
                        // bytes means the peer closed, which ends the loop.
                        int iLen = networkStream.Read(inBuffer, inBufferLength, BUFLENGTH - inBufferLength);
                        if (iLen <= 0)
                            break;
                        if (SocketServer.ConnectionType != TcpSocketServer.ConnectionType_Nim2SQLClient)
                        {
                            Nim2SQL.SysLog.Debug(SysLogAndDebug.Direction_TcpClient2Nim2SQL, SocketServer.Description, sClientIP, inBuffer, inBufferLength, iLen, null);
                        }

                        // Any received data restarts the idle timeout counted in CyclicCleanup.
                        TimeoutTimer = 0;
                        inBufferLength += iLen;

                        int idx = 0;
                        // Check if we received a complete string and send to continuing receive-processing
                        while (idx < inBufferLength)
                        {
                            if (inBuffer[idx] == '\n')
                            {
                                // The bytes before the newline become the line; NULs and CRs are
                                // removed, so CRLF and LF endings give the same text.
                                inString = encoding.GetString(inBuffer, 0, idx);
                                inString = inString.Replace("\0", "");
                                inString = inString.Replace("\r", "");

                                switch (SocketServer.ConnectionType)
                                {
                                    case TcpSocketServer.ConnectionType_TCPAlarmReceiver:
                                        // Alarm lines are passed on with the client IP without its
                                        // port, and each processed line is answered with a bare
                                        // CRLF.
                                        TCPHelper.ReceivedLine_GenericTCP(PrivateProfile.Item(sClientIP, 0, ':'),inString,SocketServer.Description);
                                        SendString("\r\n");
                                        break;
                                    case TcpSocketServer.ConnectionType_Nim2SQLClient:
                                        ReceivedLine_Nim2SQLClient();
                                        break;
                                }

                                // Shifts the rest of the buffer to the front and rescans from 0.
                                // Example: A, B, LF, C, D (5 bytes) yields line AB; idx becomes 3
                                // and inBufferLength 2, and C, D move to positions 0 and 1 to wait
                                // for their newline.
                                idx++;
                                inBufferLength -= idx;
                                int j = 0;
                                int k = idx;
                                for (int i = inBufferLength; i > 0; i--)
                                {
                                    inBuffer[j] = inBuffer[k];
                                    j++;
                                    k++;
                                }
                                idx = 0;
                            }
                            else
                            {
                                idx++;
                            }
                        }

                        // buffer may have been filled
                        if (inBufferLength == BUFLENGTH)
                        {
                            Nim2SQL.SysLog.SysLog(SocketServer.Description + " - too many characters per row");
                            // The partial line is discarded and the next read starts again at
                            // offset 0.
                            inBufferLength = 0;
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                // Only a thread that had a client logs the error; a failed accept is silent.
                if (networkStream != null)
                {
                    Nim2SQL.SysLog.SysLog(SocketServer.Description + " - error occured (" + sClientIP + "), closed socket: " + e.Message);
                }
                // An accept that failed still hands on to a new accept thread while the server runs
                lock (SocketServer)
                {
                    // Skipped when the handoff already happened or Shutdown has begun, so each
                    // thread hands off at most once.
                    if (!bNextAcceptStarted && SocketServer.ThreadsShouldRun)
                    {
                        TcpSocketServerThread NewServerSocket = new TcpSocketServerThread(SocketServer);
                        (new Thread(new ThreadStart(NewServerSocket.RunThread))).Start();
                        SocketServer.ServerSockets.Add(NewServerSocket);
                    }
                }
            }

            Nim2SQL.SysLog.SysLog(SocketServer.Description + " - socket server was closed (" + sClientIP + ")");
            // On every path out, the stream and socket are closed and the thread leaves
            // ServerSockets, which Shutdown's wait depends on.
            TCPHelper.CloseAndDeleteStreamAndSocket(ref networkStream, ref tcpClient);
            if (tcpClient != null)
            {
                tcpClient.Close();
            }

            lock (SocketServer)
            {
                SocketServer.ServerSockets.Remove(this);
            }
        }



        /// <summary>
        /// Handles one line from the setup client, held in inString; fields are tab-separated, only
        /// TESTALARM is acted on and other commands are ignored.
        /// </summary>
        public void ReceivedLine_Nim2SQLClient()
        {
            String sInData = inString;

            // Split tabsepareted parameters from telnet setup message
            String[] saParameters = sInData.Split('\t');

            if (saParameters.GetLength(0) == 0)
            {
                return;
            }

            switch (saParameters[0].ToUpper())
            {
                case "TESTALARM":
                    {
                        // Fields 1, 2, 4, 5 and 6 feed the AlarmEvent constructor, with field 2
                        // compared to "1" for the flag, and field 3 is not read. A line with fewer
                        // than seven fields, or a non-numeric field 1, throws, and the exception
                        // ends this connection through RunThread's catch.
                        AlarmEvent OneEvent = new AlarmEvent(saParameters[2] == "1", Int32.Parse(saParameters[1]), saParameters[6], saParameters[4], saParameters[5]);
                        // Fields from index 7 onward become the event texts, capped at
                        // MaxTextElements; e.g. with 10 fields, texts 0 to 2 are filled.
                        for (int i = 0; i < AlarmEvent.MaxTextElements && i + 7 < saParameters.GetLength(0); i++)
                        {
                            OneEvent.sTexts[i] = saParameters[i + 7];
                        }
                        // As for alarm lines, a state without a text in AlarmStates.Texts is not routed
                        if (OneEvent.AlarmState < 0 || OneEvent.AlarmState >= AlarmStates.Texts.Length)
                        {
                            Nim2SQL.SysLog.SysLog(SocketServer.Description + " - " + sClientIP + " status is bad '" + sInData + "'");
                            break;
                        }
                        OneEvent.RouteEvent();
                    }
                    break;
            }
        }

        /*
        ----------------
        | STRING UTILS |
        ----------------
        */


        // This function turns "=?iso-8859-1?Q?Fiketos1=5F1=5FAvgSklararrst=E4mpling1=2Etxt?=" into "Fiketos1_1_AvgSklararrstämpling1.txt"
        public static String Iso8859toIsoLatin1(String InString)
        {
            // Skips the 15-character =?ISO-8859-1?Q? prefix when present, matched without regard
            // to case.
            int i = 0;
            string sOut = "";

            if (InString.ToUpper().StartsWith("=?ISO-8859-1?Q?") == true)
            {
                i = 15;
            }

            while (i < InString.Length)
            {
                // An = with at least two characters after it is read as two hex digits giving one
                // character code, e.g. =41 gives A, and i then jumps past both digits. An = in the
                // last two positions is copied as is, so a trailing ?= survives to be stripped
                // below. Non-hex digits make Convert throw to the caller.
                if (InString.Substring(i, 1) == "=" && i < InString.Length - 2)
                {
                    sOut = sOut + Convert.ToChar(Convert.ToUInt32(InString.Substring(i + 1, 2), 16)).ToString();
                    i += 2;
                }
                else
                {
                    sOut = sOut + InString.Substring(i, 1);
                }
                i++;
            }

            if (sOut.EndsWith("?="))
            {
                sOut = sOut.Substring(0, sOut.Length - 2);
            }
            return sOut;
        }


        /// <summary>
        /// Round-trips the input through IBM437 bytes and back to chars, decodes the result as
        /// Base64 and reads the bytes as UTF-8; any failure, such as invalid Base64, returns an
        /// empty string.
        /// </summary>
        public static String Base642IsoLatin1(String InString)
        {
            Encoding outencoding = Encoding.GetEncoding("IBM437");
            string sOut = "";

            try
            {
                byte[] bytes = outencoding.GetBytes(InString);
                char[] chars = outencoding.GetChars(bytes);
                byte[] decodedBytes = System.Convert.FromBase64CharArray(chars, 0, chars.GetLength(0));

                sOut = System.Text.Encoding.UTF8.GetString(decodedBytes, 0, decodedBytes.GetLength(0));
            }
            catch
            {
            }

            return sOut;
        }


        /// <summary>
        /// Replaces the listed C1-range characters with the letters Ä, Å, Ö, ä, å and ö, and ø with
        /// the degree sign; all other characters pass through unchanged.
        /// </summary>
        public static String DOSAscii2IsoLatin1(String InString)
        {
            string sOut = InString;

            sOut = sOut.Replace("\u008E", "Ä");
            sOut = sOut.Replace("\u008F", "Å");
            sOut = sOut.Replace("\u0099", "Ö");
            sOut = sOut.Replace("\u0084", "ä");
            sOut = sOut.Replace("\u0086", "å");
            sOut = sOut.Replace("\u0094", "ö");
            sOut = sOut.Replace("ø", "°");

            return sOut;
        }
    }
}
