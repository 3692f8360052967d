using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using MySql.Data.MySqlClient;
using nsNim2SQL;
using Xunit;

namespace Nim2SQL.Tests
{
    /// <summary>Starts the SQL Server stand-in (stubs/) on port 14330 for the tests of one class.</summary>
    public sealed class SqlServerStandIn : IDisposable
    {
        readonly ChildProcess process = new ChildProcess("mono", "SqlServerStandIn.exe 14330", TestSupport.AppDir);

        public SqlServerStandIn()
        {
            Assert.True(process.WaitForOutput("listening"), process.Output);
        }

        public void Dispose()
        {
            process.Dispose();
        }
    }

    /// <summary>
    /// DestinationThread draining Spool\DB1 into MariaDB (started by .ci/run, schema nsNim2SQL/Nim2SQL.sql),
    /// with the shipped [Destination_DBn] settings.
    /// </summary>
    public class DestinationTests : IClassFixture<SqlServerStandIn>
    {
        const string MariaDb = "Server=127.0.0.1;Port=3306;Database=nim2sql;Uid=nim2sql;Pwd=nim2sql";
        readonly string dir = TestSupport.AppDir;
        /// <summary>
        /// The tag is unique to each test instance, so Row() never picks up rows left in the shared
        /// alarms table by other tests or runs.
        /// </summary>
        readonly string tag = "T" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public DestinationTests()
        {
            // The assertions expect the first event routed in a test to be logged as id 41, the
            // next as 42, and so on. The static counter is reset for each test so that counts do
            // not carry over.
            nsNim2SQL.Nim2SQL.EventCounter = 41;
        }

        /// <summary>The section [Destination_<paramref name="db"/>] of the shipped Settings/Nim2SQL.ini, as DB1's.</summary>
        static string ShippedDestination(string db)
        {
            string ini = File.ReadAllText(Path.Combine(TestSupport.AppDir, "../../Settings/Nim2SQL.ini"));
            // The section runs from its header up to the next '['. If the header is missing, the
            // result is an empty string.
            string section = Regex.Match(ini, @"\[Destination_" + db + @"\][^\[]*").Value;
            // The section is renamed to DB1 because only DB1's thread runs in these tests.
            return section.Replace("[Destination_" + db + "]", "[Destination_DB1]").Replace("127.0.0.1,1433", "127.0.0.1,14330");
        }

        void UseDestination(string section)
        {
            // The filter entry All lets every sender through, and its name comes back in the
            // filter column of Row().
            TestSupport.WriteSettings(dir, "[General]\r\n" + section, "[IPFilter]\r\nAll=1|*|Yes|-|-|-\r\n");
        }

        static void Route(string state, string tag, string description)
        {
            Assert.True(TCPHelper.ReceivedLine_GenericTCP("127.0.0.1", state + "|2026-01-02|03:04:05|" + tag + "|Area|Category|Name|" + description, "Source1"));
        }

        /// <summary>Runs body while DB1's DestinationThread drains Spool\DB1, as Nim2SQL.Run starts it.</summary>
        static void WhileDB1Runs(Action body)
        {
            // The thread must start after the events are routed, so it finds files already waiting
            // in Spool\DB1.
            var destination = new DestinationThread(AlarmEvent.DestinationDB1);
            new Thread(destination.RunThread).Start();
            try
            {
                body();
            }
            finally
            {
                // Shutdown runs even when an assertion fails, so no thread keeps draining the
                // spool into the next test.
                destination.Shutdown();
            }
        }

        bool SpoolIsEmpty()
        {
            return TestSupport.WaitFor(() => TestSupport.SpoolFiles(dir, "DB1").Length == 0);
        }

        /// <summary>The row of this test's tag: state, state text, alarm time, sender, filter, area, description.</summary>
        string Row()
        {
            using (var connection = new MySqlConnection(MariaDb))
            using (var command = new MySqlCommand("SELECT CONCAT_WS('|', state, state_text, alarm_time, sender_ip, filter, area, description) FROM alarms WHERE tag = @tag", connection))
            {
                connection.Open();
                command.Parameters.AddWithValue("@tag", tag);
                // This gives null when the tag has no row, which the assertion that no row was
                // stored relies on.
                return (string)command.ExecuteScalar();
            }
        }

        /// <summary>The connections that MariaDB has open for the user nim2sql.</summary>
        static long Connections()
        {
            using (var connection = new MySqlConnection(MariaDb))
            using (var command = new MySqlCommand("SELECT COUNT(*) FROM information_schema.PROCESSLIST WHERE USER = 'nim2sql'", connection))
            {
                connection.Open();
                return (long)command.ExecuteScalar();
            }
        }

        void StoresEventWithQuoteAndBackslash(string db)
        {
            UseDestination(ShippedDestination(db));
            TestSupport.ClearRunFiles(dir);
            // The count is taken before the run, so the check after the run allows at most one
            // extra, pooled connection.
            long connections = Connections();
            Route("ACTIVE", tag, "It's a \\ test");
            WhileDB1Runs(() =>
            {
                Assert.True(SpoolIsEmpty(), TestSupport.SysLogText(dir));
                Assert.Equal("1|AKTIVT|2026-01-02 03:04:05|127.0.0.1|All|Area|It's a \\ test", Row());
                Assert.Matches("Event was stored using CommandString2 \\(1 rows\\) to 'Destination_DB1', id 41 \\(" + tag, TestSupport.SysLogText(dir));

                // the row exists now: CommandString1 (UPDATE) changes it, CommandString2 is not run
                Route("KVITTERAT", tag, "acked");
                Assert.True(TestSupport.WaitFor(() => Regex.IsMatch(TestSupport.SysLogText(dir), "stored using (med )?CommandString1 \\(1 rows\\) to 'Destination_DB1', id 42")));
                Assert.StartsWith("2|KVITTERAT|", Row());
                Assert.True(TestSupport.WaitFor(() => Connections() <= connections + 1, 1000), "connections left open");   // one pooled at most
            });
        }

        [Fact]
        public void MysqlDestinationStoresTheEvent()
        {
            StoresEventWithQuoteAndBackslash("DB1");
        }

        [Fact]
        public void OdbcDestinationStoresTheEvent()
        {
            StoresEventWithQuoteAndBackslash("DB2");
        }

        [Fact]
        public void SqlServerDestinationStoresTheEvent()
        {
            StoresEventWithQuoteAndBackslash("DB3");
        }

        [Fact]
        public void NoneDiscardsTheEventAndAnUnknownTypeOrStorageFormatKeepsItQueued()
        {
            UseDestination("[Destination_DB1]\r\nDestinationType=NONE\r\n");
            TestSupport.ClearRunFiles(dir);
            Route("ACTIVE", tag, "none");
            WhileDB1Runs(() =>
            {
                Assert.True(SpoolIsEmpty());
                Assert.Contains("Event id 41 (" + tag + "/none) was not added, destination Destination_DB1 is set to 'None'", TestSupport.SysLogText(dir));

                // With the folder gone, the next event cannot be spooled, and the thread logs its
                // error on waking. Recreating the folder must let event 43 through.
                Directory.Delete(Path.Combine(dir, "Spool", "DB1"), true);
                Route("ACTIVE", tag, "no spool folder");                     // wakes the thread, which finds no folder
                Assert.True(TestSupport.WaitFor(() => TestSupport.SysLogText(dir).Contains("'Destination_DB1' could not handle the spool files, error: ")));
                Directory.CreateDirectory(Path.Combine(dir, "Spool", "DB1"));
                Route("ACTIVE", tag, "folder back");
                Assert.True(TestSupport.WaitFor(() => TestSupport.SysLogText(dir).Contains("Event id 43 (" + tag + "/folder back) was not added")));

                UseDestination("[Destination_DB1]\r\nDestinationType=ORACLE\r\n");
                Route("ACTIVE", tag, "unknown");
                Assert.True(TestSupport.WaitFor(() => TestSupport.SysLogText(dir).Contains("'Destination_DB1' have some illegal format combination of database/tables 'ORACLE'")));
                // An unknown type leaves the file queued instead of dropping it.
                Assert.Single(TestSupport.SpoolFiles(dir, "DB1"));

                UseDestination(ShippedDestination("DB1") + "StorageFormat=1\r\n");
                Route("ACTIVE", tag, "format");
                Assert.True(TestSupport.WaitFor(() => TestSupport.SysLogText(dir).Contains("illegal format combination of database/tables 'MYSQL'")));
                // Both refused files stay queued: the ORACLE one and the StorageFormat=1 one.
                Assert.Equal(2, TestSupport.SpoolFiles(dir, "DB1").Length);
                Assert.Null(Row());
            });
        }

        [Fact]
        public void UnreachableDestinationKeepsEveryFileQueuedLogsOnceAndLaterSendsThemInOrder()
        {
            // Port 1 makes every connection attempt fail, so files stay in the spool.
            UseDestination(ShippedDestination("DB1").Replace("Port=3306", "Port=1"));
            TestSupport.ClearRunFiles(dir);
            Route("ACTIVE", tag + "A", "first");
            Route("ACTIVE", tag + "B", "second");
            WhileDB1Runs(() =>
            {
                Assert.True(TestSupport.WaitFor(() => TestSupport.SysLogText(dir).Contains("the destination is not answering")));
                Route("ACTIVE", tag + "C", "third");
                // The pause gives the thread time to retry, so the single-log assertion below
                // shows that the failure is logged only once.
                Thread.Sleep(1000);
                Assert.Equal(3, TestSupport.SpoolFiles(dir, "DB1").Length);
                Assert.Single(Regex.Matches(TestSupport.SysLogText(dir), "the destination is not answering").Cast<Match>());

                UseDestination(ShippedDestination("DB1"));
                // This event wakes the thread after the settings are restored. Ids 41 to 44 must
                // be stored in the order they were routed.
                Route("ACTIVE", tag + "D", "fourth");
                Assert.True(SpoolIsEmpty(), TestSupport.SysLogText(dir));
                var stored = Regex.Matches(TestSupport.SysLogText(dir), @"Event was stored .* id (\d+) ").Cast<Match>().Select(m => m.Groups[1].Value);
                Assert.Equal(new[] { "41", "42", "43", "44" }, stored);
            });
        }

        [Fact]
        public void CommandThatMariaDbRefusesDropsOnlyThatEvent()
        {
            UseDestination(ShippedDestination("DB1"));
            TestSupport.ClearRunFiles(dir);
            // This event is refused for the tag's length and must be dropped, while the next one
            // is still stored.
            Route("ACTIVE", tag + new string('X', 100), "too long a tag");   // the tag column holds 100 characters
            Route("ACTIVE", tag, "fine");
            WhileDB1Runs(() =>
            {
                Assert.True(SpoolIsEmpty(), TestSupport.SysLogText(dir));
                string log = TestSupport.SysLogText(dir);
                Assert.Contains("'Destination_DB1' could not update database, error: Data too long for column 'tag'", log);
                Assert.Contains("Could not update event id 41 (" + tag + new string('X', 100) + "/too long a tag), however the destination seems ok so this event is thrown", log);
                Assert.StartsWith("1|AKTIVT|", Row());
            });
        }
    }
}
