/*
 * Runs one outgoing TCP connection. RunThread repeatedly connects to the server address and port
 * of its TcpSocketClient, reads bytes into a fixed buffer and cuts them into lines at line-feed
 * bytes. It decodes each line with a per-connection encoding and hands GenericTCP lines to
 * TCPHelper.ReceivedLine_GenericTCP. When the connection drops it closes the socket, waits
 * ReconnectInterval milliseconds and tries again until ThreadShouldRun turns false, then clears
 * ThreadIsRunning under a lock on the SocketClient. SendString may be called from other threads;
 * it writes through the same networkStream under a lock on this object and closes the connection
 * on failure.
 */
using System;
using System.Text;
using System.Net.Sockets;

namespace nsNim2SQL
{
    class TcpSocketClientThread
    {
        /// <summary>
        /// Longest line the receiver can hold; inBuffer keeps a partial line across reads, and
        /// inBufferLength counts its pending bytes.
        /// </summary>
        const int BUFLENGTH = 4096;
        byte[] inBuffer = new byte[BUFLENGTH];

        public TcpSocketClient      SocketClient;
        public TcpClient            tcpClient;
        public NetworkStream        networkStream;    // Streamen för sändning/mottagning
        int                         inBufferLength;
        /// <summary>
        /// Both timers are zeroed on connect, and TimeoutTimer again on every read.
        /// </summary>
        public int                  TimeoutTimer;
        public int                  KeepAliveTimer;
        public string               inString;
        public string               sClientIP;
        public Encoding             encoding;

        public TcpSocketClientThread(TcpSocketClient tssSocketClient)
        {
            SocketClient = tssSocketClient;
        }
        /// <summary>
        /// Does nothing while no stream is open; the bytes are traced before being written.
        /// </summary>
        public void SendString(string SendString)
        {
            lock (this)
            {
                if (networkStream != null)
                {
                    try
                    {
                        byte[] b = encoding.GetBytes(SendString);
                        Nim2SQL.SysLog.Debug(SysLogAndDebug.Direction_Nim2SQL2TcpServer, SocketClient.Description, sClientIP, b, 0, b.GetLength(0), null);
                        networkStream.Write(b, 0, b.GetLength(0));
                    }
                    catch (Exception e)
                    {
                        Nim2SQL.SysLog.SysLog(SocketClient.Description + " - could not send data: " + e.Message);
                        // Closing nulls networkStream and tcpClient, so later sends are skipped
                        // until RunThread reconnects.
                        TCPHelper.CloseAndDeleteStreamAndSocket(ref networkStream, ref tcpClient);
                    }
                }
            }
        }
        public void RunThread()
        {
            // Built once as 'address:port'; Item(sClientIP, 0, ':') later recovers the address
            // part for filter lookups and event routing.
            sClientIP = SocketClient.ServerAddress.ToString() + ":" + SocketClient.ServerPort.ToString();
            while (SocketClient.ThreadShouldRun)
            {
                try
                {
                    tcpClient = new TcpClient();
                    tcpClient.Connect(SocketClient.ServerAddress, SocketClient.ServerPort);
                    TimeoutTimer = 0;
                    KeepAliveTimer = 0;
                    inBufferLength = 0;     // a partial line from the previous connection is dropped

                    networkStream = tcpClient.GetStream();
                    if (networkStream != null)
                    {
                        // Set encoding for incoming and outgoing data...
                        try
                        {
                            // IBM437 is set first so that an invalid DefaultEncoding, which makes
                            // GetEncoding throw, leaves a usable encoding in place.
                            encoding = Encoding.GetEncoding("IBM437");
                            encoding = Encoding.GetEncoding(SocketClient.DefaultEncoding);
                        }
                        catch { }
                        // Find best matching ip number in INIFILE_FILTER to apply filter on incoming lines
                        try
                        {
                            // In the filter file's Conversion section, the third '|' field of the
                            // matching value names the encoding. When no enabled entry matches,
                            // the encoding chosen above stays.
                            string BestMatchingIP = PrivateProfile.GetBestMatchingIP(PrivateProfile.IniFileFullname(PrivateProfile.INIFILE_FILTER), "Conversion", PrivateProfile.Item(sClientIP, 0, ':'));
                            if (BestMatchingIP != "")
                            {
                                string s = PrivateProfile.GetIniFileString(PrivateProfile.IniFileFullname(PrivateProfile.INIFILE_FILTER), "Conversion", BestMatchingIP, "");
                                string sEncoding = PrivateProfile.Item(s, 2, '|');
                                encoding = Encoding.GetEncoding(sEncoding);
                            }
                        }
                        catch (Exception e)
                        {
                            Nim2SQL.SysLog.SysLog(SocketClient.Description + " - encoding could not be applied, error: " + e.Message);
                        }
                        Nim2SQL.SysLog.SysLog(SocketClient.Description + " - client " + sClientIP + " was connected, using encoding " + encoding.HeaderName);

                        while (SocketClient.ThreadShouldRun)
                        {
                            // Reads into the free space after the pending bytes. A return of 0
                            // means the peer closed, which ends this connection and leads to a
                            // reconnect.
                            int BuffLen = networkStream.Read(inBuffer, inBufferLength, BUFLENGTH - inBufferLength);
                            if (BuffLen <= 0)
                                break;
                            // Only the newly read bytes are traced; they start at the old
                            // inBufferLength.
                            Nim2SQL.SysLog.Debug(SysLogAndDebug.Direction_TcpServer2Nim2SQL, SocketClient.Description, sClientIP, inBuffer, inBufferLength, BuffLen, null);
                            TimeoutTimer = 0;

                            inBufferLength += BuffLen;
                            int i=0;
                            while (i < inBufferLength)
                            {
                                // A line ends at byte 10. The line feed itself is not decoded, and
                                // removing CR and NUL afterwards accepts CRLF endings.
                                if (inBuffer[i] == 10)
                                {
                                    inString = encoding.GetString(inBuffer, 0, i);
                                    inString = inString.Replace("\0", "");
                                    inString = inString.Replace("\r", "");
                                    // Only GenericTCP connections are dispatched. Lines on other
                                    // types are split and then dropped.
                                    switch(SocketClient.ConnectionType)
                                    {
                                        case TcpSocketClient.ConnectionType_GenericTCP:
                                            TCPHelper.ReceivedLine_GenericTCP(PrivateProfile.Item(sClientIP, 0, ':'), inString, SocketClient.Description);
                                            break;
                                    }

                                    // Shift receive-buffer
                                    i++;
                                    // After the shift the scan restarts at 0. Example: pending
                                    // 'ab\ncd' (5 bytes) gives the line 'ab', then i is 3,
                                    // inBufferLength becomes 2, and 'cd' moves to the front to
                                    // wait for its line feed.
                                    inBufferLength -= i;

                                    int j = 0;
                                    int k = i;
                                    for (int l = inBufferLength; l > 0; l--)
                                    {
                                        inBuffer[j] = inBuffer[k];
                                        j++;
                                        k++;
                                    }
                                    i = 0;
                                }
                                else
                                    i++;
                            }

                            // A full buffer with no line feed is discarded whole, since the next
                            // Read would have no space to fill.
                            if (inBufferLength == BUFLENGTH)
                            {
                                Nim2SQL.SysLog.SysLog(SocketClient.Description + " - too many characters per row");
                                inBufferLength = 0;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // On many occassions, an exception will occur when closing the socket properly, so dont
                    // report an error in thoose cases...
                    if (networkStream != null)
                        Nim2SQL.SysLog.SysLog(SocketClient.Description + " - error occured (" + sClientIP + "), closed socket: " + e.Message);
                }
                // Runs after every connection attempt, successful or not, so each retry starts
                // with a new TcpClient.
                TCPHelper.CloseAndDeleteStreamAndSocket(ref networkStream, ref tcpClient);

                // Wait x seconds until try to connect again...
                for (int i = 0; i < SocketClient.ReconnectInterval; i+=100)
                {
                    // Waiting in 100 ms steps lets a stop request end the pause within about 100
                    // ms; a ReconnectInterval of 5000 gives up to 50 sleeps.
                    if (!SocketClient.ThreadShouldRun )
                        break;
                    System.Threading.Thread.Sleep(100);
                }
            }
            Nim2SQL.SysLog.SysLog(SocketClient.Description + " - client socket was closed (" + sClientIP + ")");
            TCPHelper.CloseAndDeleteStreamAndSocket(ref networkStream, ref tcpClient);

            lock (SocketClient)
            {
                // Cleared last, after the socket is closed, under a lock on SocketClient.
                SocketClient.ThreadIsRunning = false;
            }
        }
    };
}
