/*
 * Runs the Nim2SQLSetup window and Nim2SQL's setup server in this one process and checks both ends
 * of their link. SetupWindow hosts the form on its own STA thread and reaches its non-public
 * fields and handlers by reflection, with each call made on that thread through Invoke. SetupTests
 * starts a TcpSocketServer on port 17110 before each test and shuts it down afterwards. Handlers
 * that open message or input boxes are queued with BeginInvoke, and Run then finds each newly
 * shown dialog and answers it, so a test can step through dialogs in order.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using nsNim2SQL;
using Nim2SQLSetup_Main = Nim2SQLSetup.Nim2SQLSetup_Main;
using Xunit;

namespace Nim2SQL.Tests
{
    /// <summary>Nim2SQLSetup's window, on its own UI thread, with its handlers run on that thread.</summary>
    sealed class SetupWindow : IDisposable
    {
        /// <summary>
        /// Assigned on the UI thread; other threads may read it only after the constructor's wait
        /// for Shown has returned.
        /// </summary>
        public Nim2SQLSetup_Main Form;
        readonly Thread thread;

        public SetupWindow()
        {
            var loaded = new ManualResetEvent(false);
            // The form is created inside the thread so it belongs to that thread's message loop;
            // Application.Run blocks there until the form closes.
            thread = new Thread(() =>
            {
                Form = new Nim2SQLSetup_Main();
                Form.Shown += (s, e) => loaded.Set();
                Application.Run(Form);
            });
            // Windows Forms needs a single-threaded apartment for its UI thread.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Waits up to 30 s for the form's first showing, which comes after its Load work has
            // run.
            Assert.True(loaded.WaitOne(30000));
        }

        public T Get<T>(string field)
        {
            // Looks up fields that are public or not, so designer controls can be reached; a
            // misspelled name yields a null FieldInfo and then a NullReferenceException.
            return (T)typeof(Nim2SQLSetup_Main).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(Form);
        }

        public T Call<T>(Func<T> function)
        {
            // Invoke blocks until the function has run on the UI thread and returns its result
            // boxed, which the cast unboxes.
            return (T)Form.Invoke(function);
        }

        public void Do(Action action)
        {
            Form.Invoke(action);
        }

        /// <summary>Starts the form's handler on its thread and returns at once (it may show a dialog).</summary>
        public IAsyncResult Start(string handler, object sender)
        {
            // Handlers are looked up among non-public instance methods by name.
            MethodInfo method = typeof(Nim2SQLSetup_Main).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic);
            // BeginInvoke queues the call and returns at once, so a handler blocked in a modal
            // dialog leaves the test thread free to answer it; the handler gets the sender and
            // EventArgs.Empty.
            return Form.BeginInvoke((Action)(() => method.Invoke(Form, new[] { sender, EventArgs.Empty })));
        }

        /// <summary>
        /// Runs the handler and answers the dialogs that it shows, one answer each: the text goes into the
        /// dialog's text box, and it closes with OK (Yes where it asks); a null answer cancels the input box.
        /// </summary>
        public void Run(string handler, object sender, params string[] answers)
        {
            IAsyncResult result = Start(handler, sender);
            // Holds the dialog answered last, which may still be listed in OpenForms while it
            // closes, so the next search skips it as well as the main form.
            Form answered = null;
            foreach (string answer in answers)
            {
                Form dialog = null;
                // The search runs on the UI thread, which owns OpenForms and Visible; on failure
                // the message lists each open form's title and visibility.
                Assert.True(TestSupport.WaitFor(() => (dialog = Call(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != Form && f != answered && f.Visible))) != null), "no dialog: " + string.Join(", ", Call(() => Application.OpenForms.Cast<Form>().Select(f => f.Text + "/" + f.Visible).ToArray())));
                Do(() =>
                {
                    // A plain message box has no text box, so an answer given for it is not typed
                    // anywhere.
                    TextBox box = dialog.Controls.OfType<TextBox>().FirstOrDefault();
                    Button[] buttons = dialog.Controls.OfType<Button>().ToArray();
                    // A null answer types text and then cancels, so a test can check that
                    // cancelling throws away what was typed.
                    if (answer == null)
                    {
                        box.Text = "typed, then cancelled";
                        buttons.First(b => b.Text == "Cancel").PerformClick();
                        return;
                    }
                    // A Yes button is chosen over OK where both could appear, so questions are
                    // agreed to.
                    if (box != null)
                        box.Text = answer;
                    (buttons.FirstOrDefault(b => b.Text.Contains("Yes")) ?? buttons.First(b => b.Text == "OK")).PerformClick();
                });
                answered = dialog;
            }
            // The handler must return within 20 s of the last answer.
            Assert.True(result.AsyncWaitHandle.WaitOne(20000), handler + " did not return");
            Form.EndInvoke(result);
        }

        /// <summary>Brings the list's tab to the front and selects the row alone (row -1: none).</summary>
        public void SelectRow(ListView list, int row)
        {
            Do(() =>
            {
                // Climbs the parents to the enclosing TabPage and brings it to the front, so the
                // list is on the tab shown, as it would be for a user.
                Control page = list;
                while (!(page is TabPage))
                    page = page.Parent;
                ((TabControl)page.Parent).SelectedTab = (TabPage)page;
                // Clearing first leaves the given row as the only selection; with row -1 nothing
                // stays selected.
                list.SelectedItems.Clear();
                if (row >= 0)
                    list.Items[row].Selected = true;
            });
        }

        /// <summary>Double-clicks a cell of a list view, as the mouse does: MouseClick at the cell, then DoubleClick.</summary>
        public void DoubleClickCell(ListView list, int row, int column, params string[] answers)
        {
            SelectRow(list, row);
            Do(() =>
            {
                // The click lands 3 pixels inside the cell's top-left corner, so the form's
                // MouseClick handler can tell which cell was hit before DoubleClick acts on it.
                var bounds = list.Items[row].SubItems[column].Bounds;
                typeof(Nim2SQLSetup_Main).GetMethod("listView_MouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(Form, new object[] { list, new MouseEventArgs(MouseButtons.Left, 1, bounds.X + 3, bounds.Y + 3, 0) });
            });
            // The answers go to whatever input box or question the double-click opens; toggling a
            // Yes/- column takes none.
            Run("listView_DoubleClick", list, answers);
        }

        public string[] Row(ListView list, int row)
        {
            // The first subitem is the item's own text, so a row reads left to right across all
            // columns.
            return Call(() => list.Items[row].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray());
        }

        public void Dispose()
        {
            // Exit is queued rather than run, so a dialog it might show cannot block the test
            // thread; a form that is already closed is left alone.
            if (!Form.IsDisposed)
                Start("ToolStripMenuItem_Exit_Click", null);
            // Waits up to 20 s for the UI thread to end.
            thread.Join(20000);
        }
    }

    /// <summary>Nim2SQLSetup against Nim2SQL's own setup server (TcpSocketServer), both in this process.</summary>
    public class SetupTests : IDisposable
    {
        /// <summary>
        /// Also written into Nim2SQLAddress, which is where the window connects.
        /// </summary>
        const int Port = 17110;
        readonly string dir = TestSupport.AppDir;

        public SetupTests()
        {
            // Both sides use these settings: a reconnect interval of 2000, keep-alives every 300,
            // and the Tag filter tab as the one last used. The filter file holds one IP filter,
            // Units, sending 10.1.* to DB1, plus an empty tag filter section.
            TestSupport.WriteSettings(dir,
                "[General]\r\nNim2SQLAddress=127.0.0.1:" + Port + "\r\nReconnectInterval=2000\r\nKeepAliveInterval=300\r\nLastTab=tabPage_TagFilter\r\n\r\n" +
                "[Destination_DB1]\r\nDestinationType=NONE\r\n",
                "[IPFilter]\r\nUnits=1|10.1.*|Yes|-|-|-\r\n\r\n[TagFilter]\r\n");
            TestSupport.ClearRunFiles(dir);
            // A new SysLogAndDebug and a counter of 41 before each test mean the first routed
            // event of a test gets id 41.
            nsNim2SQL.Nim2SQL.SysLog = new SysLogAndDebug();
            nsNim2SQL.Nim2SQL.EventCounter = 41;
            StartServer();
        }

        static void StartServer()
        {
            // The 1200 matches the 1.2 s idle limit after which, as the live-view test notes,
            // Nim2SQL closes a setup link.
            nsNim2SQL.Nim2SQL.Nim2SQLSetupConnection = new TcpSocketServer(TcpSocketServer.ConnectionType_Nim2SQLClient, "Nim2SQLSetup", Port, 1200, 15000);
        }

        public void Dispose()
        {
            // Shutdown stops this server before the next test starts another one on the same port.
            nsNim2SQL.Nim2SQL.Nim2SQLSetupConnection.Shutdown();
            nsNim2SQL.Nim2SQL.Nim2SQLSetupConnection = null;
        }

        static bool Shows(SetupWindow window, ListView list, Func<ListViewItem, bool> condition)
        {
            // Polls until any item in the list meets the condition, reading the items on the UI
            // thread.
            return TestSupport.WaitFor(() => window.Call(() => list.Items.Cast<ListViewItem>().Any(condition)));
        }

        static bool HasText(ListViewItem item, string text)
        {
            return item.SubItems.Cast<ListViewItem.ListViewSubItem>().Any(s => s.Text.Contains(text));
        }

        [Fact]
        public void SetupLinkSendsTheStoredLinesThenLiveOnesAndRoutesTestAlarms()
        {
            // Before any client connects, debugging is turned on for Source1, one system log line
            // is written and one alarm is routed, so all three stored lists have something to send
            // when a client connects.
            nsNim2SQL.Nim2SQL.SysLog.DebugSourceOrDestinations.Add("Source1");
            nsNim2SQL.Nim2SQL.SysLog.SysLog("stored line");
            TCPHelper.ReceivedLine_GenericTCP("10.1.2.3", "ACTIVE|2026-01-02|03:04:05|PUMP1", "Source1");
            Assert.Throws<SocketException>(() => new TcpClient("127.0.0.2", Port));     // only the address of Nim2SQLAddress is listened on
            using (var client = new TcpClient("127.0.0.1", Port))
            {
                client.ReceiveTimeout = 10000;
                // The stream is read as IBM437 with a 10 s receive timeout, so a missing line
                // fails the test instead of hanging it.
                var reader = new StreamReader(client.GetStream(), Encoding.GetEncoding("IBM437"));
                // Collects lines up to and including the first one that starts with the prefix.
                Func<string, string[]> readUntil = prefix =>
                {
                    var lines = new System.Collections.Generic.List<string>();
                    do lines.Add(reader.ReadLine()); while (!lines.Last().StartsWith(prefix));
                    return lines.ToArray();
                };
                // Each line is cut to its command word, with +stored added where the line carries
                // the stored system log text. The expected order is the debug list, then the
                // system log, then the alarm log, each sent as CLEAR, its ADD lines, then
                // REFILLED.
                string[] refill = readUntil("ALARMLOG_REFILLED").Select(l => l.Split('\t')[0] + (l.Contains("stored line") ? "+stored" : "")).ToArray();
                Assert.Equal(new[] { "DEBUG_CLEAR", "DEBUG_ADD_SOURCEORDESTINATION", "DEBUG_REFILLED", "SYSLOG_CLEAR" }, refill.Take(4));
                Assert.Contains("SYSLOG_ADD+stored", refill);
                Assert.Equal(new[] { "SYSLOG_REFILLED", "ALARMLOG_CLEAR", "ALARMLOG_ADD", "ALARMLOG_REFILLED" }, refill.Skip(refill.Length - 4));

                // A test alarm's fields are: command, state, not-to-DB flag, name, date, time,
                // sender IP, then tags.
                byte[] badState = Encoding.ASCII.GetBytes("TESTALARM\t3\t0\tPump test\t2026-01-02\t03:04:05\t10.1.2.3\tPUMP9\r\n");
                client.GetStream().Write(badState, 0, badState.Length);       // no state 3: refused, the link stays
                byte[] testAlarm = Encoding.ASCII.GetBytes("TESTALARM\t1\t0\tPump test\t2026-01-02\t03:04:05\t10.1.2.3\tPUMP9\tArea\r\n");
                client.GetStream().Write(testAlarm, 0, testAlarm.Length);
                // Id 41 went to the alarm routed before connecting, so this one gets 42. The DB1
                // spool folder then holds two files, one from each of these alarms.
                Assert.StartsWith("ALARMLOG_ADD\t1\t2026-01-02\t03:04:05\t10.1.2.3\tUnits\tDB1\t-\t42\tPUMP9\tArea\t", readUntil("ALARMLOG_ADD").Last());
                Assert.Equal(2, TestSupport.SpoolFiles(dir, "DB1").Length);
                Assert.Contains(" status is bad 'TESTALARM\t3\t", TestSupport.SysLogText(dir));

                // Flag 1 marks the alarm not to go to the databases: it is logged with Yes and id
                // 43, and no third spool file appears.
                testAlarm = Encoding.ASCII.GetBytes("TESTALARM\t2\t1\tPump test\t2026-01-02\t03:04:05\t10.1.2.3\tPUMP9\r\n");
                client.GetStream().Write(testAlarm, 0, testAlarm.Length);
                Assert.StartsWith("ALARMLOG_ADD\t2\t2026-01-02\t03:04:05\t10.1.2.3\tUnits\tDB1\tYes\t43\tPUMP9", readUntil("ALARMLOG_ADD").Last());
                Assert.Equal(2, TestSupport.SpoolFiles(dir, "DB1").Length);          // flagged not to the DBs
            }
        }

        [Fact]
        public void WindowOpensWithItsTabsOnTheTabLastUsedAndRemembersTheNext()
        {
            using (var window = new SetupWindow())
            {
                TabControl tabs = window.Get<TabControl>("tabControl_Main");
                Assert.Equal(new[] { "Alarm log", "System log", "Debug", "Test alarm", "Tag filter", "IP filter", "Code table" },
                             window.Call(() => tabs.TabPages.Cast<TabPage>().Select(t => t.Text).ToArray()));
                // LastTab in the settings decides which tab the window opens on.
                Assert.Equal("tabPage_TagFilter", window.Call(() => tabs.SelectedTab.Name));

                // Selecting index 2, the Debug tab, writes tabPage_Debug to LastTab at once.
                window.Do(() => tabs.SelectedIndex = 2);
                Assert.Equal("tabPage_Debug", PrivateProfile.GetIniFileString(PrivateProfile.IniFileFullname(), "General", "LastTab", ""));
            }
        }

        [Fact]
        public void LiveViewFillsTheLogsKeepsTheLinkAliveAndReconnectsAfterNim2SQLRestarts()
        {
            // Written before the window exists, so it can reach the list only through the stored
            // lines sent on connect.
            nsNim2SQL.Nim2SQL.SysLog.SysLog("stored before the setup connected");
            using (var window = new SetupWindow())
            {
                ListView sysLog = window.Get<ListView>("listView_SysLog"), alarmLog = window.Get<ListView>("listView_AlarmLog");
                Assert.True(Shows(window, sysLog, i => HasText(i, "stored before the setup connected")));

                TCPHelper.ReceivedLine_GenericTCP("10.1.2.3", "ACTIVE|2026-01-02|03:04:05|PUMP1|Area", "Source1");
                TCPHelper.ReceivedLine_GenericTCP("10.1.2.3", "INACTIVE|2026-01-02|03:04:06|PUMP2|Area", "Source1");
                TCPHelper.ReceivedLine_GenericTCP("10.1.2.3", "ACKED|2026-01-02|03:04:07|PUMP3|Area", "Source1");
                Assert.True(Shows(window, alarmLog, i => i.ImageIndex == 1 && HasText(i, "PUMP1")));   // red: active
                Assert.True(Shows(window, alarmLog, i => i.ImageIndex == 0 && HasText(i, "PUMP2")));   // green: inactive
                Assert.True(Shows(window, alarmLog, i => i.ImageIndex == 2 && HasText(i, "PUMP3")));   // blue: acked
                Assert.True(Shows(window, sysLog, i => HasText(i, "matched 'Units', will be sent to destinations 'DB1'")));

                ListView debug = window.Get<ListView>("listView_Debug");
                window.Do(() =>                                             // rows with fewer fields than the lists have columns
                {
                    // Each of these rows has fewer fields than its list has columns. The debug row
                    // read back shows the leading command word dropped and the other fields placed
                    // in order.
                    window.Form.AddDebugListItemMethod(new[] { "DEBUG_ADD", "2026-01-02", "03:04:05", "Source1", "10.1.2.3:4000" });
                    window.Form.AddSysLogListItemMethod(new[] { "SYSLOG_ADD", "2026-01-02" });
                    window.Form.AddAlarmLogListItemMethod(new[] { "ALARMLOG_ADD", "1", "2026-01-02" });
                });
                Assert.Equal(new[] { "2026-01-02", "03:04:05", "Source1", "10.1.2.3:4000" }, window.Row(debug, window.Call(() => debug.Items.Count) - 1));

                // Nim2SQL closes a setup link idle for 1.2 s; the setup's keep-alives (every 0.3 s) hold it open
                for (int i = 0; i < 25; i++)
                {
                    // CyclicCleanup is called by hand with the 100 ms that passed; 25 calls cover
                    // 2.5 s, more than twice the idle limit.
                    Thread.Sleep(100);
                    nsNim2SQL.Nim2SQL.Nim2SQLSetupConnection.CyclicCleanup(100);
                }
                Assert.DoesNotContain("Nim2SQLSetup - closing socket (timeout)", TestSupport.SysLogText(dir));

                // Restarting the server drops the link; the window must reconnect on its own
                // before a line logged now can reach its system log view.
                nsNim2SQL.Nim2SQL.Nim2SQLSetupConnection.Shutdown();
                StartServer();
                nsNim2SQL.Nim2SQL.SysLog.SysLog("logged after the restart");
                Assert.True(Shows(window, sysLog, i => HasText(i, "logged after the restart")));
            }
        }

        [Fact]
        public void DebugViewListsSourcesAndDestinationsHidesUncheckedOnesAndSavesToDebugTxt()
        {
            // The two names become the two entries of the Show debug info menu, in the same order.
            nsNim2SQL.Nim2SQL.SysLog.DebugSourceOrDestinations.AddRange(new[] { "Source1", "Destination_DB1" });
            using (var window = new SetupWindow())
            {
                ToolStripMenuItem show = window.Get<ToolStripMenuItem>("toolStripMenuItem_ShowDebugInfo");
                ListView debug = window.Get<ListView>("listView_Debug");
                Assert.True(TestSupport.WaitFor(() => window.Call(() => show.DropDownItems.Count == 2)));
                Assert.Equal(new[] { "Source1", "Destination_DB1" }, window.Call(() => show.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray()));

                // Unchecking Source1 stores Debug_Source1=0 in the INI file and hides that
                // source's lines, while Destination_DB1 stays shown.
                window.Do(() => ((ToolStripMenuItem)show.DropDownItems[0]).Checked = false);
                Assert.Equal(0, PrivateProfile.GetIniFileInt(PrivateProfile.IniFileFullname(), "General", "Debug_Source1", 1));
                byte[] line = Encoding.ASCII.GetBytes("hidden line\r\n");
                nsNim2SQL.Nim2SQL.SysLog.Debug(SysLogAndDebug.Direction_TcpServer2Nim2SQL, "Source1", "10.1.2.3:4000", line, 0, line.Length, null);
                nsNim2SQL.Nim2SQL.SysLog.Debug(SysLogAndDebug.Direction_MySQL, "Destination_DB1", "Server=x", null, 0, 0, "INSERT shown");
                Assert.True(Shows(window, debug, i => HasText(i, "INSERT shown")));
                Assert.False(window.Call(() => debug.Items.Cast<ListViewItem>().Any(i => HasText(i, "hidden line"))));

                string debugTxt = Path.Combine(dir, "SysLogFiles", "Debug.txt");
                File.Delete(debugTxt);
                // The save handler shows one message box, answered here. The file then holds a
                // notice line and the shown MySQL row as tab-separated fields.
                window.Run("toolStripMenuItem_SaveDebugInfo_Click", null, "");
                string saved = File.ReadAllText(debugTxt);
                Assert.Contains("Debug information was saved", saved);
                Assert.Contains("Destination_DB1\tServer=x\tMySQL\tINSERT shown", saved);
            }
        }

        [Fact]
        public void TestAlarmIsAddedEditedAndSentToNim2SQLWhichRoutesIt()
        {
            using (var window = new SetupWindow())
            {
                ListView tests = window.Get<ListView>("listView_TestAlarm");
                window.Run("button_TestAlarm_Add_Click", null, "");              // an empty name adds nothing
                Assert.Equal(0, window.Call(() => tests.Items.Count));
                window.Run("button_TestAlarm_Add_Click", null, "Pump test");
                // pump TEST differs from the saved name only in case, so names are compared
                // without regard to case. The first answer is the name, and the second dismisses
                // the refusal.
                window.Run("button_TestAlarm_Add_Click", null, "pump TEST", "");         // a duplicate is refused with a message box
                Assert.Equal(1, window.Call(() => tests.Items.Count));

                window.SelectRow(tests, 0);
                window.DoubleClickCell(tests, 0, 3, "10.1.2.3");                   // Sender IP
                window.DoubleClickCell(tests, 0, 4, "PUMP7");                      // T0
                // Set time fills the date and time columns with the current time; the date is
                // checked against today's.
                window.Run("button_TestAlarm_SetTime_Click", null);
                string[] row = window.Row(tests, 0);
                Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), row[1]);
                Assert.Equal(new[] { "10.1.2.3", "PUMP7" }, row.Skip(3).Take(2));
                // The entry is stored under the alarm's name and begins 1, date, time, sender IP,
                // T0.
                Assert.StartsWith("1|" + row[1] + "|" + row[2] + "|10.1.2.3|PUMP7|",
                                  PrivateProfile.GetIniFileString(PrivateProfile.IniFileFullname(), "TestAlarm", "Pump test", ""));

                // Active sends the selected test alarm to Nim2SQL, which routes it by Units to DB1
                // and writes one spool file.
                window.Run("button_TestAlarm_Active_Click", null);
                ListView alarmLog = window.Get<ListView>("listView_AlarmLog");
                Assert.True(Shows(window, alarmLog, i => i.ImageIndex == 1 && HasText(i, "PUMP7")));
                Assert.Single(TestSupport.SpoolFiles(dir, "DB1"));

                // With the block box checked, the Acked alarm goes out flagged not to the
                // databases.
                window.Do(() => window.Get<CheckBox>("checkBox_TestAlarm_BlockTestAlarms_DB").Checked = true);
                window.Run("button_TestAlarm_Acked_Click", null);
                Assert.True(Shows(window, alarmLog, i => i.ImageIndex == 2 && HasText(i, "PUMP7")));
                Assert.Single(TestSupport.SpoolFiles(dir, "DB1"));                         // blocked: no second spool file
                // Active took id 41, so this acked alarm is 42, and it is logged with Yes in the
                // not-to-DB column.
                Assert.Contains("\t10.1.2.3\tUnits\tDB1\tYes\t42\tPUMP7\t", TestSupport.AlarmLogText(dir));

                window.SelectRow(tests, -1);
                // With no row selected, Active shows a message box and sends nothing.
                window.Run("button_TestAlarm_Active_Click", null, "");            // "Select alarm to test"
                window.Run("button_TestAlarm_Remove_Click", null);                        // nothing selected: no question
                window.SelectRow(tests, 0);
                window.Run("button_TestAlarm_Remove_Click", null, "");            // Yes to "Are you sure ..."
                Assert.Equal(0, window.Call(() => tests.Items.Count));
                Assert.Equal("", PrivateProfile.GetIniFileString(PrivateProfile.IniFileFullname(), "TestAlarm", "Pump test", ""));
            }
        }

        [Fact]
        public void TagAndIpFilterEditsAreSavedInTheFormNim2SQLRoutesBy()
        {
            using (var window = new SetupWindow())
            {
                ListView tags = window.Get<ListView>("listView_TagFilter"), ips = window.Get<ListView>("listView_IPFilter");
                // The new entry starts enabled, with every destination set to '-'.
                window.Run("button_TagFilter_Add_Click", null, "Valves");
                window.DoubleClickCell(tags, 0, 1, "VALVE*");
                window.DoubleClickCell(tags, 0, 1, (string)null);                          // Cancel keeps the pattern
                window.DoubleClickCell(tags, 0, 3);                                        // DB2: - to Yes
                string filterIni = PrivateProfile.IniFileFullname(PrivateProfile.INIFILE_FILTER);
                Assert.Equal("1|VALVE*|-|Yes|-|-", PrivateProfile.GetIniFileString(filterIni, "TagFilter", "Valves", ""));
                TCPHelper.ReceivedLine_GenericTCP("10.9.9.9", "ACTIVE|2026-01-02|03:04:05|VALVE3", "Source1");
                Assert.Single(TestSupport.SpoolFiles(dir, "DB2"));

                window.DoubleClickCell(tags, 0, 0);                                        // off
                Assert.Equal("0|VALVE*|-|Yes|-|-", PrivateProfile.GetIniFileString(filterIni, "TagFilter", "Valves", ""));
                TCPHelper.ReceivedLine_GenericTCP("10.9.9.9", "ACTIVE|2026-01-02|03:04:05|VALVE3", "Source1");
                // The first VALVE3 event took id 41, so this one is 42, and with the entry off it
                // finds no destination.
                Assert.Contains("No destination for event id 42 (VALVE3", TestSupport.SysLogText(dir));

                // Refresh loads the IP filters from the filter file into the list.
                window.Run("button_IPFilter_Refresh_Click", null);
                Assert.Equal(new[] { "Units", "10.1.*", "Yes", "-", "-", "-" }, window.Row(ips, 0));
                window.DoubleClickCell(ips, 0, 1, "10.1.2.*");
                window.DoubleClickCell(ips, 0, 2);                                         // DB1: Yes to -
                window.DoubleClickCell(ips, 0, 4);                                         // DB3: - to Yes
                Assert.Equal("1|10.1.2.*|-|-|Yes|-", PrivateProfile.GetIniFileString(filterIni, "IPFilter", "Units", ""));
                TCPHelper.ReceivedLine_GenericTCP("10.1.2.3", "ACTIVE|2026-01-02|03:04:05|ANY", "Source1");
                Assert.Single(TestSupport.SpoolFiles(dir, "DB3"));

                window.SelectRow(ips, 0);
                // The empty answer goes to the confirmation, which is agreed to with Yes.
                window.Run("button_IPFilter_Remove_Click", null, "");
                Assert.Empty(PrivateProfile.GetKeys(filterIni, "IPFilter"));
            }
        }

        [Fact]
        public void CodeTableEntryCyclesItsTableOnDoubleClick()
        {
            using (var window = new SetupWindow())
            {
                ListView tables = window.Get<ListView>("listView_Conversion");
                window.Run("button_Conversion_Add_Click", null, "Old units");
                window.DoubleClickCell(tables, 0, 1, "10.1.*");
                string filterIni = PrivateProfile.IniFileFullname(PrivateProfile.INIFILE_FILTER);
                // A new code table entry starts enabled, with IBM437 as its table.
                Assert.Equal("1|10.1.*|IBM437", PrivateProfile.GetIniFileString(filterIni, "Conversion", "Old units", ""));

                var seen = new System.Collections.Generic.List<string>();
                // Six double-clicks on the table column step through six names and wrap back to
                // IBM437; Item takes field 2, counting from 0, of the |-separated value.
                for (int i = 0; i < 6; i++)
                {
                    window.DoubleClickCell(tables, 0, 2);
                    seen.Add(PrivateProfile.Item(PrivateProfile.GetIniFileString(filterIni, "Conversion", "Old units", ""), 2, '|'));
                }
                Assert.Equal(new[] { "IBM850", "WINDOWS-1252", "ISO-8859-1", "US-ASCII", "UTF-8", "IBM437" }, seen);
            }
        }

        [Fact]
        public void ExitClosesTheConnectionAndTheWindow()
        {
            var window = new SetupWindow();
            // Waits until the server has logged the window's connection, so the close seen later
            // comes from Exit.
            Assert.True(TestSupport.WaitFor(() => TestSupport.SysLogText(dir).Contains("Nim2SQLSetup - klient 127.0.0.1:")));
            window.Run("ToolStripMenuItem_Exit_Click", null);
            Assert.True(TestSupport.WaitFor(() => window.Form.IsDisposed));
            Assert.True(TestSupport.WaitFor(() => TestSupport.SysLogText(dir).Contains("Nim2SQLSetup - socket server was closed (127.0.0.1:")));
            // The form is already disposed by now, so Dispose only waits for the UI thread to end.
            window.Dispose();
        }
    }
}
