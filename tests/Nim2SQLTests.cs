/*
 * Drives Nim2SQL in two ways. ProgramTests runs the built Nim2SQL.exe under mono as a child
 * process, or under mono-service, and checks its console output, service record and system log.
 * RoutingTests calls the alarm line handler in this process and checks which spool folders, system
 * log lines and alarm log lines result. Each program test first copies the program into the folder
 * that TestSupport.CopyProgram returns and writes its settings there. The routing tests share
 * TestSupport.AppDir, and xUnit runs their constructor before each test, so every test's first
 * event gets id 41 and leaves the counter at 42.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using nsNim2SQL;
using Xunit;

namespace Nim2SQL.Tests
{
    /// <summary>Nim2SQL.exe run as a user runs it: console start and stop, service install, mono-service.</summary>
    public class ProgramTests
    {
        const string Settings = "[General]\r\nNim2SQLAddress=127.0.0.1:17010\r\n\r\n[Source1]\r\nProtocol=TCPAlarmReceiver\r\nServerPort=17001\r\n\r\n" +
                                "[Source2]\r\nProtocol=Carrier\r\n\r\n[Destination_DB1]\r\nDestinationType=NONE\r\n";

        /// <summary>
        /// Runs Nim2SQL.exe with one command-line argument until it exits, such as the install and
        /// uninstall switches, and fails with the captured output if it never does.
        /// </summary>
        static void RunUntilExit(string dir, string argument)
        {
            // Return is pressed before each 500 ms wait for exit, so a message box shown at any
            // point during the run is dismissed.
            using (var nim = new ChildProcess("mono", "Nim2SQL.exe " + argument, dir))
            {
                // the program says what it did in a message box, which Return dismisses
                Assert.True(TestSupport.WaitFor(() => { TestSupport.PressReturn(); return nim.Process.WaitForExit(500); }), nim.Output);
            }
        }

        [Fact]
        public void ConsoleStartRunsInDemoModeAndEscStopsEveryThread()
        {
            string dir = TestSupport.CopyProgram();
            // runFolders false leaves the run folders uncreated, so the later check that each of
            // TestSupport.RunFolders exists shows that Nim2SQL made them itself.
            TestSupport.WriteSettings(dir, Settings, "", runFolders: false);
            // script gives Nim2SQL a terminal, where Console.KeyAvailable sees the ESC key
            using (var nim = new ChildProcess("script", "-qfec \"mono Nim2SQL.exe\" /dev/null", dir))
            {
                Assert.True(nim.WaitForOutput("Registration code invalid (SystemId '00-00-00-00')"), nim.Output);
                // The one-second pause gives the program time to log the demo-mode line had it not
                // stopped at the message box; the next assertion shows that it did stop.
                System.Threading.Thread.Sleep(1000);
                Assert.DoesNotContain("demo mode", nim.Output);          // Run waits on the demo-mode message box
                // pressReturn keeps pressing Return while waiting, which dismisses the demo-mode
                // box so that start-up can go on.
                Assert.True(nim.WaitForOutput("All sockets and thread have started", pressReturn: true), nim.Output);
                Assert.Contains("Nim2SQL will run in 24 hour demo mode", nim.Output);
                Assert.Contains("Source1 - listening for connection attemps at port 17001", nim.Output);
                Assert.Contains("Unknown protocoltype in section [Source2]", nim.Output);
                Assert.Contains("Nim2SQLSetup - listening for connection attemps at port 17010", nim.Output);
                foreach (string sub in TestSupport.RunFolders)
                    Assert.True(Directory.Exists(Path.Combine(dir, sub)), sub);

                // ESC on the terminal's input is the stop key; 20 seconds are allowed for every
                // thread to stop and the process to exit.
                nim.Process.StandardInput.Write("\x1b");
                nim.Process.StandardInput.Flush();
                Assert.True(nim.Process.WaitForExit(20000), nim.Output);
                Assert.Contains("All threads have stopped", nim.Output);
            }
        }

        [Fact]
        public void InstallAndUninstallAsService()
        {
            string dir = TestSupport.CopyProgram();
            TestSupport.WriteSettings(dir, Settings, "", runFolders: false);
            // The test expects an installed service to be recorded in Services.txt in the program
            // folder, as the name, a tab, then the full path of the executable.
            string record = Path.Combine(dir, "Services.txt");

            // Install is passed as /I and uninstall as -u; the service test below also uninstalls
            // with /U, so both prefixes and both letter cases are exercised.
            RunUntilExit(dir, "/I");
            Assert.Contains("Nim2SQL\t" + dir + "/Nim2SQL.exe", File.ReadAllText(record));

            RunUntilExit(dir, "-u");
            Assert.DoesNotContain("Nim2SQL", File.ReadAllText(record));
        }

        [Fact]
        public void InstalledServiceRunsHeadlessUnderMonoServiceAndStopsOnSigterm()
        {
            string dir = TestSupport.CopyProgram();
            TestSupport.WriteSettings(dir, Settings, "", runFolders: false);
            RunUntilExit(dir, "/I");
            string lockFile = Path.Combine(dir, "Nim2SQL.lock");

            // mono-service gets the program folder with -d and a lock file with -l and must return
            // 0. The service then runs with no console, so its progress is read from the system
            // log.
            Assert.Equal(0, TestSupport.Run("mono-service", "-d:" + dir + " -l:" + lockFile + " Nim2SQL.exe"));
            // no message box is waited on: the start runs through without a key press
            Assert.True(TestSupport.WaitFor(() => TestSupport.SysLogText(dir).Contains("All sockets and thread have started")), TestSupport.SysLogText(dir));
            Assert.Contains("Nim2SQL was started as a Service", TestSupport.SysLogText(dir));
            Assert.Contains("Nim2SQL will run in 24 hour demo mode", TestSupport.SysLogText(dir));

            // The lock file holds the service's process id, which receives SIGTERM; the test then
            // polls /proc until that process is gone.
            string pid = File.ReadAllText(lockFile).Trim();
            TestSupport.Run("kill", "-TERM " + pid);
            Assert.True(TestSupport.WaitFor(() => !Directory.Exists("/proc/" + pid)), TestSupport.SysLogText(dir));
            Assert.Contains("All threads have stopped", TestSupport.SysLogText(dir));
            Assert.Contains("Nim2SQL was stopped (was run as Service)", TestSupport.SysLogText(dir));
            // Uninstalling removes the record that the /I run made.
            RunUntilExit(dir, "/U");
        }
    }

    /// <summary>Routing of alarms by the IP and tag filters (in this process, through the receiver's line handler).</summary>
    public class RoutingTests
    {
        /// <summary>
        /// Each entry is an on flag, a pattern, then Yes or - for DB1 to DB4 in turn. Site covers
        /// 10.1.* and sends to DB1. Unit5 lists two exact addresses and sends to DB2 and DB4. Off
        /// is disabled by its leading 0. Pumps matches PUMP plus one character and sends to DB3.
        /// </summary>
        const string Filters = "[IPFilter]\r\nSite=1|10.1.*|Yes|-|-|-\r\nUnit5=1|10.1.2.9,10.1.2.5|-|Yes|-|Yes\r\n\r\n" +
                               "[TagFilter]\r\nOff=0|PUMP1|Yes|Yes|Yes|Yes\r\nPumps=1|PUMP?|-|-|Yes|-\r\n";
        /// <summary>
        /// All routing tests share the application folder, so the constructor rewrites its settings
        /// and clears its run files before each test.
        /// </summary>
        readonly string dir = TestSupport.AppDir;

        public RoutingTests()
        {
            TestSupport.WriteSettings(dir, "[General]\r\nEventCounter=41\r\n", Filters);
            TestSupport.ClearRunFiles(dir);
            // The in-memory counter is set as well as the INI value, because the first test checks
            // both after routing.
            nsNim2SQL.Nim2SQL.EventCounter = 41;
        }

        [Fact]
        public void AlarmGoesToTheDestinationsOfTheLongestMatchingIpFilter()
        {
            Assert.True(TCPHelper.ReceivedLine_GenericTCP("10.1.2.5", "ACTIVE|2026-01-02|03:04:05|PUMP1|Area", "Source1"));

            Assert.Empty(TestSupport.SpoolFiles(dir, "DB1"));
            Assert.Empty(TestSupport.SpoolFiles(dir, "DB3"));
            Assert.Single(TestSupport.SpoolFiles(dir, "DB4"));
            string spool = Assert.Single(TestSupport.SpoolFiles(dir, "DB2"));
            // The file name is date, time and the event id in four digits, here 0041.
            Assert.Matches(@"^\d{8}_\d{6}_0041\.spl$", Path.GetFileName(spool));
            Assert.Equal(new[] { "1", "AKTIVT", "41" }, File.ReadAllLines(spool).Take(3));
            Assert.Contains("Event id 41 (AKTIVT) (PUMP1/Area////) matched 'Unit5', will be sent to destinations 'DB2, DB4'", TestSupport.SysLogText(dir));
            // The alarm log fields are: state, date, time, sender IP, matched filter,
            // destinations, the not-to-DB column ('-' here), event id, then the tags.
            Assert.StartsWith("1\t2026-01-02\t03:04:05\t10.1.2.5\tUnit5\tDB2, DB4\t-\t41\tPUMP1\tArea\t", TestSupport.AlarmLogText(dir));
            Assert.Equal(42, nsNim2SQL.Nim2SQL.EventCounter);
            Assert.Equal(42, PrivateProfile.GetIniFileInt(PrivateProfile.IniFileFullname(), "General", "EventCounter", 0));
        }

        [Fact]
        public void TagFilterIsTriedWhenNoIpMatchesAndAnEntryThatIsOffIsSkipped()
        {
            Assert.True(TCPHelper.ReceivedLine_GenericTCP("10.9.9.9", "INAKTIVT|2026-01-02|03:04:05|PUMP1", "Source1"));

            Assert.Single(TestSupport.SpoolFiles(dir, "DB3"));
            Assert.Empty(TestSupport.SpoolFiles(dir, "DB1"));
            Assert.Contains("(ÅTERGÅTT) (PUMP1/////) matched 'Pumps', will be sent to destinations 'DB3'", TestSupport.SysLogText(dir));
        }

        [Fact]
        public void EventWithNoMatchingFilterIsLoggedAndCountedButNotSpooled()
        {
            // PUMP12 has two characters after PUMP, so PUMP? does not match, and no IP filter
            // covers 10.9.9.9.
            TCPHelper.ReceivedLine_GenericTCP("10.9.9.9", "ACTIVE|2026-01-02|03:04:05|PUMP12", "Source1");

            Assert.Contains("No destination for event id 41 (PUMP12/////)", TestSupport.SysLogText(dir));
            Assert.Empty(Directory.GetFiles(Path.Combine(dir, "Spool"), "*.spl", SearchOption.AllDirectories));
            Assert.Contains("\t41\tPUMP12\t", TestSupport.AlarmLogText(dir));
            Assert.Equal(42, nsNim2SQL.Nim2SQL.EventCounter);
        }

        [Fact]
        public void EventFlaggedNotToDbNamesItsDestinationsButWritesNoSpoolFile()
        {
            var alarm = new AlarmEvent(true, AlarmStates.Acked, "10.1.7.7", "2026-01-02", "03:04:05");
            alarm.RouteEvent();

            Assert.Empty(Directory.GetFiles(Path.Combine(dir, "Spool"), "*.spl", SearchOption.AllDirectories));
            Assert.Contains("\t10.1.7.7\tSite\tDB1\tYes\t41\t", TestSupport.AlarmLogText(dir));
        }

        [Fact]
        public void PatternsMatchWholeWithStarAndQuestionMark()
        {
            Assert.True(PrivateProfile.MatchString("10.1.2.5", "10.1.*"));
            Assert.True(PrivateProfile.MatchString("PUMP12", "P*1*2"));      // '*' gives back characters to match later
            Assert.True(PrivateProfile.MatchString("PUMP1", "PUMP?"));
            Assert.False(PrivateProfile.MatchString("PUMP12", "PUMP?"));     // the whole text must match
            Assert.False(PrivateProfile.MatchString("XPUMP1", "PUMP*"));
            Assert.Equal(8, PrivateProfile.MatchStringArray("10.1.2.5", "10.*,10.1.2.5,10.1.*"));
            Assert.Equal(-1, PrivateProfile.MatchStringArray("10.1.2.5", "11.*"));
        }
    }
}
