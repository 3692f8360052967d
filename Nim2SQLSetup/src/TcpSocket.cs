using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Diagnostics;
using System.Threading;

namespace Nim2SQLSetup
{
	public class TcpSocketClient
	{
		public int KeepAliveInterval;
		public int ReconnectInterval;

		public bool ThreadShouldRun = true;
		public bool ThreadIsRunning;
		public TcpClient tcpClient;
		TcpSocketClientThread ClientThread;
		public IPAddress ServerAddress;
		public int ServerPort;

		public Nim2SQLSetup_Main MainForm;

		public TcpSocketClient(Nim2SQLSetup_Main Nim2SQLSetup_main, string sServerAddress, int iKeepAliveInterval, int iReconnectInterval)
		{
			KeepAliveInterval = iKeepAliveInterval;
			ReconnectInterval = iReconnectInterval;
			MainForm = Nim2SQLSetup_main;
			try
			{
				// The address is "host:port"; only the last IPv4 address found is kept. A parse or
				// lookup failure is swallowed below and no thread is started.
				IPHostEntry hostEntry = Dns.GetHostEntry(PrivateProfile.Item(sServerAddress, 0, ':'));
				foreach (IPAddress ipAddress in hostEntry.AddressList)
				{
					if (ipAddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
					{
						ServerAddress = ipAddress;
					}
				}
				ServerPort = int.Parse(PrivateProfile.Item(sServerAddress, 1, ':'));

				// No IPv4 address or a port outside 1..65535 leaves the client inert, with
				// ThreadIsRunning false so Shutdown returns at once.
				if ((ServerAddress != null) && (ServerPort > 0) && (ServerPort < 65536))
				{
					ThreadIsRunning = true;
					ClientThread = new TcpSocketClientThread(this);
					(new Thread(ClientThread.RunThread)).Start();
				}
			}
			catch
			{
				;// one or more of the above steps can throw an exception.
			}
		}

		public void Shutdown()
		{
			ThreadShouldRun = false;
			lock (this)
			{
				// force-close the socket so that the thread isn't stuck on a .Read()
				try
				{
					// Closing from here unblocks a pending Read in the worker; ClientThread is
					// null if the thread was never started, which the catch absorbs.
					CloseAndDeleteStreamAndSocket(ref ClientThread.networkStream, ref ClientThread.tcpClient);
				}
				catch
				{
					;
				}
			}

			// wait for thread to exit before returning
			while (ThreadIsRunning)
			{
				Thread.Sleep(10);
			}
		}

		public void CyclicCleanup(int iElapsedMillisecs)
		{
			lock (this)
			{
				// is there a connection (either incoming or outgoing)
				if ((ClientThread != null) && (ClientThread.tcpClient != null) && (ClientThread.networkStream != null) && (KeepAliveInterval > 0))
				{
					// Count up timer
					ClientThread.KeepAliveTimer += iElapsedMillisecs;

					// if enough time passed and it's enabled, then send a keepalive message so that the client knows the connection is still live.
					if (ClientThread.KeepAliveTimer >= KeepAliveInterval)
					{
						// A bare newline is an empty line at the receiver and keeps the link alive
						// without carrying data.
						ClientThread.SendString("\n");
						ClientThread.KeepAliveTimer = 0;
					}
				}
			}
		}

		public void CloseAndDeleteStreamAndSocket(ref NetworkStream networkStream, ref TcpClient tcpClient)
		{
			if (networkStream != null)
			{
				try
				{
					networkStream.Close();
					networkStream = null;
				}
				catch
				{
					;
				}
			}
			if (tcpClient != null)
			{
				try
				{
					tcpClient.Close();
					tcpClient = null;
				}
				catch
				{
					;
				}
			}
		}
		public void SendString(string SendString)
		{
			ClientThread.SendString(SendString);
		}
	}


	class TcpSocketClientThread
	{
		public TcpSocketClient SocketClient;
		public TcpClient tcpClient;
		public NetworkStream networkStream;
		const int BUFLENGTH = 4*1024;
		byte[] inBuffer = new byte[BUFLENGTH];
		int inBufferLength = 0;

		public int TimeoutTimer;
		public int KeepAliveTimer;

		public string inString;

		public string sClientIP;
		public Encoding encoding;

		public TcpSocketClientThread(TcpSocketClient tssSocketClient)
		{
			SocketClient = tssSocketClient;
		}

		public void SendString(string SendString)
		{
			byte[] outBytes;
			lock (this)
			{
				if (networkStream != null)
				{
					try
					{
						outBytes = encoding.GetBytes(SendString);
						networkStream.Write(outBytes, 0, outBytes.GetLength(0));
					}
					catch
					{
						// Any write failure drops the connection; the worker's Read then fails and
						// the reconnect loop starts again.
						SocketClient.CloseAndDeleteStreamAndSocket(ref networkStream, ref tcpClient);
					}
				}
			}
		}

		public void RunThread()
		{
			sClientIP = SocketClient.ServerAddress.ToString() + ":" + SocketClient.ServerPort.ToString();

			int i, iBytesRead;

			while (SocketClient.ThreadShouldRun)
			{
				try
				{
					tcpClient = new TcpClient();
					tcpClient.Connect(SocketClient.ServerAddress, SocketClient.ServerPort);

					TimeoutTimer = 0;
					KeepAliveTimer = 0;
					inBufferLength = 0;	// a partial line from the previous connection is dropped

					networkStream = tcpClient.GetStream();
					if (networkStream != null)
					{
						// IBM437 maps each byte to one character, so splitting on the byte value
						// of a newline cannot cut a multi-byte character.
						encoding = Encoding.GetEncoding("IBM437");

						while (SocketClient.ThreadShouldRun)
						{
							// Reads append after bytes left over from a previous partial line,
							// never past the 4096-byte buffer.
							iBytesRead = networkStream.Read(inBuffer, inBufferLength, BUFLENGTH - inBufferLength);
							if (iBytesRead <= 0)
							{
								break;
							}
							TimeoutTimer = 0;

							// We've processed the data in a byte buffer, and we don't want to lose the data after a return
							// so move the data we're not using to the head of the byte buffer

							inBufferLength += iBytesRead;

							Trace.WriteLine("Got bytes: " + inBufferLength.ToString() + "/" + iBytesRead.ToString());
							i = 0;
							while (i < inBufferLength)
							{
								if (inBuffer[i] == '\n')
								{
									inString = encoding.GetString(inBuffer, 0, i);

									inString = inString.Replace("\0", "");
									inString = inString.Replace("\r", "");
									inString = inString.Replace("\n", "");

									string[] parameter = inString.Split('\t');

									Trace.WriteLine(parameter[0]);

									if (parameter.GetLength(0) > 0)
									{
										switch (parameter[0])
										{
											case "DEBUG_ADD":
											case "DEBUG_CLEAR":
											case "DEBUG_REFILLED":
											case "DEBUG_ADD_SOURCEORDESTINATION":
												// BeginInvoke hands each tab-split line to the UI
												// thread without blocking the reader on the form.
												SocketClient.MainForm.BeginInvoke(SocketClient.MainForm.DelegateAddDebugListItem, new object[] { parameter });
												break;
											case "SYSLOG_ADD":
											case "SYSLOG_CLEAR":
											case "SYSLOG_REFILLED":
												SocketClient.MainForm.BeginInvoke(SocketClient.MainForm.DelegateAddSysLogListItem, new object[] { parameter });
												break;
											case "ALARMLOG_ADD":
											case "ALARMLOG_CLEAR":
											case "ALARMLOG_REFILLED":
												SocketClient.MainForm.BeginInvoke(SocketClient.MainForm.DelegateAddAlarmLogListItem, new object[] { parameter });
												break;
											default:
												break;
										}
									}

									// Step past the newline, then move the unconsumed tail to the
									// buffer start and rescan from zero. Example: 10 bytes with a
									// newline at index 3 leaves 6 bytes starting at index 0.
									i++;
									inBufferLength -= i;
									int j, k;
									j = 0;
									k = i;
									for (int n = inBufferLength; n > 0; n--)
									{
										inBuffer[j] = inBuffer[k];
										j++;
										k++;
									}
									i = 0;
								}
								else
								{
									i++;
								}
							}
							// A full buffer without a newline would make the next Read ask for
							// zero bytes, which reads as a disconnect; the data is discarded
							// instead.
							if (inBufferLength == BUFLENGTH)
							{
								inBufferLength = 0; // buffer's full but no \n has been received.   Throw away the data.
							}
						}
					}
				}
				catch (System.Exception)
				{

				}
				SocketClient.CloseAndDeleteStreamAndSocket(ref networkStream, ref tcpClient);

				// The reconnect wait is checked every 100 ms so shutdown is not delayed by a long
				// interval.
				for (i = 0; i < SocketClient.ReconnectInterval; i += 100)
				{
					if (!SocketClient.ThreadShouldRun)
					{
						break;
					}

					// wait out the reconnect interval - in 100 millisec increments so that we can shutdown the thread sooner if we have to shut down
					Thread.Sleep(100);
				}
			}

			// completely close the stream and the client
			SocketClient.CloseAndDeleteStreamAndSocket(ref networkStream, ref tcpClient);

			lock (SocketClient)
			{
				SocketClient.ThreadIsRunning = false;
			}
		}
	}
}
