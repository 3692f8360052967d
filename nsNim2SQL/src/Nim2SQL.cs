/*
 * Hosts start-up and the main loop. Main handles the install and uninstall switches and creates
 * the settings, log and spool folders. It then starts either under the service controller or as a
 * console application. Run reads the INI file and builds one socket server or client per Source
 * section, plus a setup listener and four destination threads. It then ticks every 100 ms to drive
 * their timeouts and keep-alives until IsRunning turns false. Shutdown closes destinations first,
 * then sources, then the setup listener, and only then sets RunHasStopped, which releases the
 * console wait in Main.
 */
using System;
using System.Collections.Generic;
using System.ServiceProcess;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Security.Principal;
using Microsoft.Win32;


namespace nsNim2SQL
{
    /// <summary>
    /// Main class 
    /// </summary>
    public class Nim2SQL
    {
        /// <summary>
        /// Tick length of the main loop in milliseconds; the same value is passed to every
        /// CyclicCleanup call, so timers there advance in these steps, e.g. a 15000 ms keep-alive
        /// fires after 150 ticks.
        /// </summary>
        private const int CleanupLoopInterval = 100;
        public const string ApplicationName = "Nim2SQL";

        /// <summary>
        /// Filled by Main only in service mode; Run stops element 0 when its loop ends so the
        /// hosted service stops too.
        /// </summary>
        public static ServiceBase[] ServicesToRun;
        public static EventLog AppEventLog;

        public static SysLogAndDebug SysLog = new SysLogAndDebug();

        public static bool IsRunningAsService = false;
        /// <summary>
        /// IsRunning is the main-loop flag, cleared by demo expiry or ESC; RunHasStopped is set
        /// only after all shutdowns are done, and Main's console wait polls it.
        /// </summary>
        public static bool IsRunning = false;

        public static bool RunHasStopped = false;

        public static bool IsRunningInDemoMode = false;
        public static int DemoMinutes = 0;
        public static DateTime StartTime;
        public static bool DemoTimeHasExpired = false;

        public static List<TcpSocketServer> SourceServerConnections = new List<TcpSocketServer>();
        public static List<TcpSocketClient> SourceClientConnections = new List<TcpSocketClient>();

        /// <summary>
        /// Read once from the INI file when the class is first used, 0 if the key is missing.
        /// </summary>
        public static int EventCounter = PrivateProfile.GetIniFileInt(PrivateProfile.IniFileFullname(), "General", "EventCounter", 0);

        public static TcpSocketServer Nim2SQLSetupConnection;

        public static DestinationThread DB1Destination;
        public static DestinationThread DB2Destination;
        public static DestinationThread DB3Destination;
        public static DestinationThread DB4Destination;

        /// <summary>
        /// Blocks the calling thread for the whole run: setup, the 100 ms loop, then shutdown.
        /// </summary>
        public static void Run()
        {
            String sINIFile = PrivateProfile.IniFileFullname();

            IsRunning = true;

            SysLog.SysLog("Nim2SQL is starting...");

            // Validate REGISTRATIONCODE
            if (cLicenseHandler.ValidateLicense(PrivateProfile.GetIniFileString(sINIFile, "General", "RegistrationCode", ""))==true)
            {
                SysLog.SysLog("SystemId '" + cLicenseHandler.GetSystemIdAsString() + "' is registered");
            }
            else
            {
                SysLog.SysLog("Registration code invalid (SystemId '" + cLicenseHandler.GetSystemIdAsString() + "')");
                if (Nim2SQL.IsRunningAsService==false)
                {
                    MessageBox.Show("Registration code invalid (SystemId '" + cLicenseHandler.GetSystemIdAsString() + "')!\n\r\n\rNim2SQL will run in 24 hour demo mode.",Nim2SQL.ApplicationName,MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
                }
                SysLog.SysLog("Nim2SQL will run in 24 hour demo mode");
                // Demo mode gives a run limit of 1800 minutes counted from StartTime; the loop
                // compares StartTime plus DemoMinutes with the current time on every tick.
                DemoMinutes = 1800;
                IsRunningInDemoMode = true;
            }

            StartTime = DateTime.Now;

            List<String> categories = PrivateProfile.GetCategories(sINIFile);

            foreach (String sCategory in categories)
            {
                // Only sections whose names begin with Source, in any letter case, become inputs,
                // e.g. [SourceAlarm1] and [sourcePanel] both match; the section name becomes the
                // connection's Description and the key for its DefaultEncoding.
                if (sCategory.StartsWith("Source", StringComparison.OrdinalIgnoreCase) == true)
                {
                    String sServerAddress;
                    int iServerPort;
                    int iTimeOut;
                    int iKeepAliveInterval;
                    int iReconnectInterval;

                    sServerAddress = PrivateProfile.GetIniFileString(sINIFile, sCategory, "ServerAddress", "");
                    iServerPort = PrivateProfile.GetIniFileInt(sINIFile, sCategory, "ServerPort", 0);
                    iTimeOut = PrivateProfile.GetIniFileInt(sINIFile, sCategory, "TimeOut", 0);
                    iKeepAliveInterval = PrivateProfile.GetIniFileInt(sINIFile, sCategory, "KeepAliveInterval", 0);
                    // ReconnectInterval defaults to 30000, while TimeOut and KeepAliveInterval
                    // default to 0, which turns those checks off in CyclicCleanup.
                    iReconnectInterval = PrivateProfile.GetIniFileInt(sINIFile, sCategory, "ReconnectInterval", 30000);

                    // Protocol is lower-cased, so matching ignores case, and it defaults to
                    // TCPAlarmReceiver when absent; a receiver listens on ServerPort and ignores
                    // ServerAddress, while a GenericTCP client connects to ServerAddress written
                    // as host:port and ignores ServerPort.
                    switch (PrivateProfile.GetIniFileString(sINIFile, sCategory, "Protocol", "TCPAlarmReceiver").ToLower())
                    {
                        case "tcpalarmreceiver":
                            SourceServerConnections.Add(new TcpSocketServer(TcpSocketServer.ConnectionType_TCPAlarmReceiver, sCategory, iServerPort, iTimeOut, iKeepAliveInterval));
                            // Every source name created here is recorded; a setup client receives
                            // this list when it connects.
                            SysLog.DebugSourceOrDestinations.Add(sCategory);
                            break;

                        case "generictcp":
                            SourceClientConnections.Add(new TcpSocketClient(TcpSocketClient.ConnectionType_GenericTCP, sCategory, sServerAddress, iTimeOut, iKeepAliveInterval, iReconnectInterval));
                            SysLog.DebugSourceOrDestinations.Add(sCategory);
                            break;

                        default:
                            SysLog.SysLog("Unknown protocoltype in section [" + sCategory + "]");
                            break;
                    }
                }
            }

            // Start listening to IPaddress/port that setup program connects to
            int iNim2SQLSetupPort;
            // Nim2SQLAddress is host:port and only the port part is parsed here; with the default
            // 0:0 or an unparsable port the value is 0, so the TcpSocketServer constructor logs
            // the port as invalid and opens no listener.
            Int32.TryParse(PrivateProfile.Item(PrivateProfile.GetIniFileString(sINIFile, "General", "Nim2SQLAddress", "0:0"), 1, ':'), out iNim2SQLSetupPort);
            // No idle timeout for the setup connection, but each connected setup client gets a
            // newline every 15000 ms.
            Nim2SQLSetupConnection = new TcpSocketServer(TcpSocketServer.ConnectionType_Nim2SQLClient, "Nim2SQLSetup", iNim2SQLSetupPort, 0, 15000);

            // Each destination runs on its own thread; the Thread objects are not kept, so
            // stopping goes through each DestinationThread's Shutdown.
            DB1Destination = new DestinationThread(AlarmEvent.DestinationDB1);
            (new Thread(new ThreadStart(DB1Destination.RunThread))).Start();

            DB2Destination = new DestinationThread(AlarmEvent.DestinationDB2);
            (new Thread(new ThreadStart(DB2Destination.RunThread))).Start();

            DB3Destination = new DestinationThread(AlarmEvent.DestinationDB3);
            (new Thread(new ThreadStart(DB3Destination.RunThread))).Start();

            DB4Destination = new DestinationThread(AlarmEvent.DestinationDB4);
            (new Thread(new ThreadStart(DB4Destination.RunThread))).Start();

            SysLog.SysLog("All sockets and thread have started");

            Console.WriteLine("Press ESC to shutdown Nim2SQL");

            while (IsRunning == true)
            {
                // Elapsed time is taken as the fixed interval, not measured, so time spent in the
                // cleanup calls is not counted.
                Thread.Sleep(CleanupLoopInterval);

                foreach (TcpSocketServer socketServer in SourceServerConnections)
                {
                    socketServer.CyclicCleanup(CleanupLoopInterval);
                }
                foreach (TcpSocketClient socketClient in SourceClientConnections)
                {
                    socketClient.CyclicCleanup(CleanupLoopInterval);
                }
                Nim2SQLSetupConnection.CyclicCleanup(CleanupLoopInterval);

                SysLog.CyclicCleanup(CleanupLoopInterval);

                // Example: with DemoMinutes 1800 this turns true once more than 1800 minutes have
                // passed since StartTime, ending the loop on that tick.
                if (IsRunningInDemoMode == true && StartTime.AddMinutes(DemoMinutes) < DateTime.Now)
                {
                    DemoTimeHasExpired = true;
                    IsRunning = false;
                }

                // Check for ESC-key in console mode
                if (IsRunningAsService == false && Console.KeyAvailable == true)
                {
                    if (Console.ReadKey().Key == ConsoleKey.Escape)
                    {
                        SysLog.SysLog("Nim2SQL is shutting down (is running as a normal application)");
                        IsRunning = false;
                    }
                }
            }

            SysLog.SysLog("Closing sockets and threads");

            // Destinations are shut down in reverse of their start order, before the sources and
            // the setup listener are closed.
            DB4Destination.Shutdown();
            DB3Destination.Shutdown();
            DB2Destination.Shutdown();
            DB1Destination.Shutdown();

            foreach (TcpSocketServer socketServer in SourceServerConnections)
            {
                socketServer.Shutdown();
            }
            foreach (TcpSocketClient socketClient in SourceClientConnections)
            {
                socketClient.Shutdown();
            }	
            Nim2SQLSetupConnection.Shutdown();

            SysLog.SysLog("All threads have stopped");

            Thread.Sleep(CleanupLoopInterval);

            if (DemoTimeHasExpired == true)
            {
                SysLog.SysLog("Demo mode finished");
                if (IsRunningAsService == false)
                {
                    MessageBox.Show("Demo mode finished.");
                }
            }

            // Main's console loop waits for this flag, so it is set only after every Shutdown call
            // above has returned.
            RunHasStopped = true;
            if (IsRunningAsService == true)
            {
                ServicesToRun[0].Stop();
            }
        }


        /// <summary>
        /// The first argument /I or -I, in any case, installs the service, and /U or -U removes it;
        /// both return without running, and any other argument or none starts normally.
        /// </summary>
        static void Main(string[] saArgs)
        {

            if (saArgs.Length > 0)
            {
                if (saArgs[0].ToUpper() == "/I" || saArgs[0].ToUpper() == "-I")
                {
                    try
                    {
                        ServiceHelpStuff.InstallService(Nim2SQL.ApplicationName, "Nimbus to database service", "", "");
                        MessageBox.Show("Nim2SQL was installed as service");
                    }
                    catch
                    (System.Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }
                    return;
                }

                if (saArgs[0].ToUpper() == "/U" || saArgs[0].ToUpper() == "-U")
                {
                    try
                    {
                        ServiceHelpStuff.UnInstallService(Nim2SQL.ApplicationName);
                        MessageBox.Show("Nim2SQL was deinstalled as service");
                    }
                    catch (System.Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }
                    return;
                }
            }

            // Folder creation errors are swallowed here and in the blocks below, and start-up
            // continues.
            try
            {
                Directory.CreateDirectory(PrivateProfile.SettingsPath());
            }
            catch
            {
            }
            try
            {
                Directory.CreateDirectory(PrivateProfile.SysLogFilesPath());
            }
            catch
            {
            }
            try
            {
                Directory.CreateDirectory(PrivateProfile.AlarmLogFilesPath());
            }
            catch
            {
            }

            try
            {
                Directory.CreateDirectory(PrivateProfile.SpoolFilesPath());
            }
            catch
            {
            }

            // One spool subfolder per destination name, below the spool path.
            foreach (String sDestinationName in AlarmEvent.DestinationNames)
            {
                try
                {
                    Directory.CreateDirectory(PrivateProfile.SpoolFilesPath() + "\\" + sDestinationName);
                }
                catch
                {
                }
            }

            // The mode is chosen by whether a service named Nim2SQL is installed: if so, control
            // goes to the service controller, otherwise the program runs in the console.
            if (ServiceHelpStuff.IsServiceInstalled(Nim2SQL.ApplicationName) == true)
            {
                IsRunningAsService = true;

                SysLog.SysLog("Nim2SQL is starting as service");
                SysLog.SysLog("Using INI-fil '" + PrivateProfile.IniFileFullname() + "'");

                ServicesToRun = new ServiceBase[] 
				    { 
					    new Nim2SQLService()
				    };
                ServiceBase.Run(ServicesToRun);
            }
            else
            {
                // In console mode the service object is started directly, and Main then polls
                // RunHasStopped every 100 ms until the run loop has shut everything down.
                Nim2SQLService Nim2SQLapp = new Nim2SQLService();

                SysLog.SysLog("Nim2SQL is starting as a normal application in console mode");
                SysLog.SysLog("Using INI-fil '" + PrivateProfile.IniFileFullname() + "'");

                Nim2SQLapp.Start();

                while (RunHasStopped == false)
                {
                    Thread.Sleep(CleanupLoopInterval);
                }
                SysLog.SysLog("Nim2SQL was shutdown (was as a normal application in console mode)");
                SysLog.SysLog("");
            }

        }
    }

}
