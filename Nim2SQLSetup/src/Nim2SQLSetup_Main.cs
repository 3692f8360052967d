/*
 * A settings window that edits list entries kept in ini files and shows logs and debug records fed
 * to it from a TcpSocketClient connection. The constructor fills the test-alarm, IP-filter,
 * tag-filter and code-table lists from their ini files. In each of these lists a double-click or
 * an Add edits one row, and Store_Item writes that row straight back under the list's Tag as
 * section and the row text as key. Load creates the three delegates and then the connection, which
 * the timer tick and both close paths call afterwards. The connection's records reach the three
 * log lists through the Add...ListItemMethod methods.
 */
using System;
using System.ServiceProcess;
using System.Collections;
using System.Net.Sockets;
using System.Windows.Forms;
using System.IO;


namespace Nim2SQLSetup
{
    public partial class Nim2SQLSetup_Main : Form
    {
        /// <summary>
        /// Path of the Setup ini file, which holds window state such as the last tab and the
        /// Nim2SQLAddress, KeepAliveInterval and ReconnectInterval keys read in Load.
        /// </summary>
        string DefaultIniFile = PrivateProfile.IniFileFullname(PrivateProfile.IniFileIndex.Setup);
        // Offset for mouse in lv 
        int LastMouseX;
        int LastMouseY;

        /// <summary>
        /// Stays null until Nim2SQLSetup_Main_Load runs, so the timer tick, FormClosing and Exit
        /// handlers depend on Load having run first.
        /// </summary>
        public TcpSocketClient Nim2SQLConnection = null;

        public Nim2SQLSetup_Main()
        {
            InitializeComponent();

            // The test alarms come from the Nim2SQL ini file; the other three lists share the
            // Filter ini file and are kept apart only by their Tag, which Reload_ListView uses as
            // the section name.
            Reload_ListView(listView_TestAlarm, PrivateProfile.IniFileFullname(PrivateProfile.IniFileIndex.Nim2SQL));
            Reload_ListView(listView_IPFilter, PrivateProfile.IniFileFullname(PrivateProfile.IniFileIndex.Filter));
            Reload_ListView(listView_TagFilter, PrivateProfile.IniFileFullname(PrivateProfile.IniFileIndex.Filter));
            Reload_ListView(listView_Conversion, PrivateProfile.IniFileFullname(PrivateProfile.IniFileIndex.Filter));

            String ActiveTab = PrivateProfile.GetIniFileString(DefaultIniFile, "General", "LastTab", "");
            // The key is a tab page Name, as written by tabControl_Main_Selected.
            tabControl_Main.SelectedTab = tabControl_Main.TabPages[ActiveTab];

            // Any stored value other than 0 checks the box, and a missing key counts as 0. Setting
            // Checked here can raise checkBox_CheckedChanged, which writes the same value back.
            checkBox_TestAlarm_BlockTestAlarms_DB.Checked = (PrivateProfile.GetIniFileInt(PrivateProfile.IniFileFullname(PrivateProfile.IniFileIndex.Setup), "General", checkBox_TestAlarm_BlockTestAlarms_DB.Name, 0) == 0 ? false : true);
        }

        /// <summary>
        /// Edits the cell under the last click in one of the four editable lists. The list's Tag
        /// picks the rules and the column's Tag picks the edit, and Store_Item then persists the
        /// whole row.
        /// </summary>
        private void listView_DoubleClick(object sender, EventArgs e)
        {
            String IniFile = PrivateProfile.IniFileFullname(PrivateProfile.IniFileIndex.Setup);
            ListView lv = (ListView)sender;
            ListViewItem lvItem;
            int iSubItem = 0;

            if ( lv.SelectedItems.Count == 0 ) {
                return;
            }
            lvItem = lv.SelectedItems[0];

            // Det här är procedur för att ta reda på vilket subitem vi har klickat på!
            ListViewHitTestInfo HT = lv.HitTest(LastMouseX, LastMouseY);

            // Counts the subitems that come before the one found by the hit test. Index 0 is the
            // row's own text, which sits in the Description column.
            foreach (ListViewItem.ListViewSubItem lvSubItem in lvItem.SubItems)
            {
                if (HT.SubItem == lvSubItem)
                {
                    break;
                }
                iSubItem++;
            }
            // iSubItem ska vara vilken subitem vi ska editera!
            
            switch ( lv.Tag.ToString() ) {
            case "TestAlarm":
                switch ( lv.Columns[iSubItem].Tag.ToString() ) {
                    case "Description":
                        // Double-clicking the Description column flips the row's image between 0
                        // and 1. In the filter lists, imageList_Stuff maps these to the Unchecked
                        // and Checked bitmaps, and the number is saved as the first field of the
                        // stored value.
                        lvItem.ImageIndex = (lvItem.ImageIndex == 0 ? 1 : 0);
                        break;
                    default:
                        lvItem.SubItems[iSubItem].Text = HelperForms.InputBox("Test Alarm " + lvItem.Text, lv.Columns[iSubItem].Text, lvItem.SubItems[iSubItem].Text);
                        break;
                }
                IniFile = PrivateProfile.IniFileFullname(PrivateProfile.IniFileIndex.Nim2SQL);
                break;
            case "TagFilter":
                switch ( lv.Columns[iSubItem].Tag.ToString() ) {
                    case "Description":
                        lvItem.ImageIndex = (lvItem.ImageIndex == 0 ? 1 : 0);
                        break;
                    case "Tag":
                        lvItem.SubItems[iSubItem].Text = HelperForms.InputBox("Tag (T0)", "Tag filter:", lvItem.SubItems[iSubItem].Text);
                        break;
                    default:
                        // Any other column, meaning DB1 to DB4, toggles between "-" and "Yes".
                        // Text that is neither becomes "-".
                        lvItem.SubItems[iSubItem].Text = (lvItem.SubItems[iSubItem].Text == "-" ? "Yes" : "-");
                        break;
                }
                IniFile = PrivateProfile.IniFileFullname(PrivateProfile.IniFileIndex.Filter);
                break;
            case "IPFilter":
                switch ( lv.Columns[iSubItem].Tag.ToString() ) {
                    case "Description":
                        lvItem.ImageIndex = (lvItem.ImageIndex == 0 ? 1 : 0);
                        break;
                    case "IPAddress":
                        lvItem.SubItems[iSubItem].Text = HelperForms.InputBox("IP Adress", "IP address filter:", lvItem.SubItems[iSubItem].Text);
                        break;
                    default:
                        lvItem.SubItems[iSubItem].Text = (lvItem.SubItems[iSubItem].Text == "-" ? "Yes" : "-");
                        break;
                }
                IniFile = PrivateProfile.IniFileFullname(PrivateProfile.IniFileIndex.Filter);
                break;
            case "Conversion":
                switch ( lv.Columns[iSubItem].Tag.ToString() ) {
                    case "Description":
                        lvItem.ImageIndex = (lvItem.ImageIndex == 0 ? 1 : 0);
                        break;
                    case "IPAddress":
                        lvItem.SubItems[iSubItem].Text = HelperForms.InputBox("IP Address", "IP address filter:", lvItem.SubItems[iSubItem].Text);
                        break;
                    case "Table":
                        // Each double-click steps to the next code table in the order IBM437,
                        // IBM850, WINDOWS-1252, ISO-8859-1, US-ASCII, UTF-8 and back to IBM437.
                        // UTF-8 and any unknown text fall to the default and become IBM437.
                        switch ( lvItem.SubItems[iSubItem].Text ) {
                            case "IBM437":              lvItem.SubItems[iSubItem].Text = "IBM850";              break;
                            case "IBM850":              lvItem.SubItems[iSubItem].Text = "WINDOWS-1252";        break;
                            case "WINDOWS-1252":        lvItem.SubItems[iSubItem].Text = "ISO-8859-1";          break;
                            case "ISO-8859-1":          lvItem.SubItems[iSubItem].Text = "US-ASCII";            break;
                            case "US-ASCII":            lvItem.SubItems[iSubItem].Text = "UTF-8";               break;
                            default:                    lvItem.SubItems[iSubItem].Text = "IBM437";              break;
                        }
                        break;
                }
                IniFile = PrivateProfile.IniFileFullname(PrivateProfile.IniFileIndex.Filter);
                break;
            }
            // Runs even when nothing changed, such as a cancelled InputBox or a Conversion column
            // with no case, so the row is rewritten with its current values.
            Store_Item(lv, lvItem, IniFile);
        }

        /// <summary>
        /// It only records the position for listView_DoubleClick.
        /// </summary>
        private void listView_MouseClick(object sender, MouseEventArgs e)
        {
            LastMouseX = e.X;
            LastMouseY = e.Y;
        }

        private void button_TestAlarm_Add_Click(object sender, EventArgs e)
        {
            Add_Item(listView_TestAlarm, PrivateProfile.IniFileFullname(PrivateProfile.IniFileIndex.Nim2SQL));
        }
        private void button_TagFilter_Add_Click(object sender, EventArgs e)
        {
            Add_Item(listView_TagFilter, PrivateProfile.IniFileFullname(PrivateProfile.IniFileIndex.Filter));
        }
        private void button_IPFilter_Add_Click(object sender, EventArgs e)
        {
            Add_Item(listView_IPFilter, PrivateProfile.IniFileFullname(PrivateProfile.IniFileIndex.Filter));
        }
        private void button_Conversion_Add_Click(object sender, EventArgs e)
        {
            Add_Item(listView_Conversion, PrivateProfile.IniFileFullname(PrivateProfile.IniFileIndex.Filter));
        }

        /// <summary>
        /// Asks for a description, which becomes the row text and the ini key, then builds default
        /// subitems by list type and saves the new row at once.
        /// </summary>
        private void Add_Item(ListView listview, string IniFile)
        {
            // Add new item, check double entry
            string sItem = HelperForms.InputBox("Lägg till", "Beskrivning:", "");
            // An empty entry or Cancel returns "", because InputBox hands back its empty starting
            // value, so nothing is added.
            if (sItem == "") return;

            // Duplicates are found ignoring case, so "Pump" is refused when "PUMP" exists.
            foreach (ListViewItem item in listview.Items) {
                if (sItem.Equals(item.Text, StringComparison.OrdinalIgnoreCase))
                {
                    MessageBox.Show("'" + sItem + "' already exists", "Add", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            // Create list box item and subitems.
            ListViewItem itm = listview.Items.Add(sItem);
            // New rows start with image 1, which is the Checked bitmap in the filter lists.
            itm.ImageIndex = 1;

            switch ( listview.Tag.ToString() ) {
                case "TestAlarm" :
                    // Adds one subitem for each column after the first. Only the columns tagged
                    // Date and Time get the current date and time, and every other column gets an
                    // empty string.
                    for (int i = 1; i < listview.Columns.Count; i++) {
                        switch ( listview.Columns[i].Tag.ToString() ) {
                            case "Date" :   itm.SubItems.Add(DateTime.Now.ToShortDateString()); break;
                            case "Time" :   itm.SubItems.Add(DateTime.Now.ToLongTimeString());  break;
                            default:        itm.SubItems.Add(""); break;
                        }                        
                    }
                    break;
                case "TagFilter" :
                case "IPFilter":
                    // The second column, the tag or IP pattern, starts empty, and DB1 to DB4 start
                    // as "-". For six columns the row becomes description, "", "-", "-", "-", "-".
                    itm.SubItems.Add("");
                    for (int i = 2; i < listview.Columns.Count; i++) {
                        itm.SubItems.Add("-");
                    }
                    break;
                case "Conversion":
                    // Conversion rows start with an empty IP filter and the IBM437 table, the
                    // first step of the cycle in listView_DoubleClick.
                    itm.SubItems.Add("");
                    itm.SubItems.Add("IBM437");
                    break;
            }
            Store_Item(listview, itm, IniFile);
        }

        private void button_TestAlarm_Remove_Click(object sender, EventArgs e)
        {
            Remove_Item(listView_TestAlarm, PrivateProfile.IniFileFullname(PrivateProfile.IniFileIndex.Nim2SQL));
        }

        private void button_IPFilter_Remove_Click(object sender, EventArgs e)
        {
            Remove_Item(listView_IPFilter, PrivateProfile.IniFileFullname(PrivateProfile.IniFileIndex.Filter));
        }

        private void button_TagFilter_Remove_Click(object sender, EventArgs e)
        {
            Remove_Item(listView_TagFilter, PrivateProfile.IniFileFullname(PrivateProfile.IniFileIndex.Filter));
        }
        
        private void button_Conversion_Remove_Click(object sender, EventArgs e)
        {
            Remove_Item(listView_Conversion, PrivateProfile.IniFileFullname(PrivateProfile.IniFileIndex.Filter));
        }

        private void Remove_Item(ListView listview, string IniFile) {
            // Kolla om vi har några valda, OM vi inte har valt något då är uppdragert klart
            if (listview.SelectedItems.Count == 0) return;

            // Check to make sure the user really needs to delete the command
            if (MessageBox.Show("Are you sure you wish to remove '" + listview.SelectedItems[0].Text + "'?", "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Writes null as the value of the selected row's key in the list's section before
                // the row leaves the list, because the row text is the key and is gone once the
                // row is removed.
                PrivateProfile.WriteIniFileString(IniFile,
                                                  listview.Tag.ToString(),
                                                  listview.SelectedItems[0].Text,
                                                  null);
                listview.Items.Remove(listview.SelectedItems[0]);
            }
        }

        /// <summary>
        /// Rebuilds a list from the ini file. Each key in the section named by the list's Tag
        /// becomes a row, and its value is split on '|' into the image index and the cells.
        /// </summary>
        private void Reload_ListView(ListView listview, string IniFile)
        {
            // The keys are read before the list is cleared, so an exception from GetKeys leaves
            // the old rows in place.
            ArrayList KeyList = new ArrayList(PrivateProfile.GetKeys(IniFile, listview.Tag.ToString()));

            listview.Items.Clear();

            foreach (string key in KeyList)
            {
                string sKeyValue = PrivateProfile.GetIniFileString(IniFile, listview.Tag.ToString(), key, "");

                if (sKeyValue != "")
                {
                    ListViewItem lvItem = listview.Items.Add(key);
                    // The value has the layout Store_Item writes, for example "1|P*|Yes|-|-|-" for
                    // a tag filter. That gives image 1, Tagfilter "P*", DB1 "Yes" and DB2 to DB4
                    // "-".
                    string[] sFields = sKeyValue.Split('|');

                    if (sFields.GetLength(0) > 0) {
                        // The first field must be an integer; Int32.Parse throws on anything else.
                        lvItem.ImageIndex = Int32.Parse(sFields[0]);

                        // Stops at whichever is shorter, the columns or the fields, so extra
                        // fields are dropped and missing ones leave the row with fewer cells.
                        for (int i = 1; i < listview.Columns.Count && i < sFields.GetLength(0); i++ ) {
                            lvItem.SubItems.Add(sFields[i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serializes one row as image index, then each subitem from column 1 on, joined by '|'. It
        /// is written under the list's Tag section with the row text as key, which is the layout
        /// Reload_ListView parses.
        /// </summary>
        private void Store_Item(ListView listview, ListViewItem lvItem, String IniFile)
        {
            // The row text is not part of the value because it is already the key.
            string Value = lvItem.ImageIndex.ToString();

            for (int i = 1; i < listview.Columns.Count; i++ ) {
                Value += "|" + lvItem.SubItems[i].Text;
            }

            // Any '|' typed into a cell becomes a field separator when the value is reloaded, so
            // the cells after it shift.
            PrivateProfile.WriteIniFileString(IniFile, listview.Tag.ToString(), lvItem.Text, Value );
        }

        /// <summary>
        /// The stored Name is read back by the constructor to reopen the same tab.
        /// </summary>
        private void tabControl_Main_Selected(object sender, TabControlEventArgs e)
        {
            if (e.TabPage == null) {
                return;
            }
            PrivateProfile.WriteIniFileString(PrivateProfile.IniFileFullname(PrivateProfile.IniFileIndex.Setup), "General", "LastTab", e.TabPage.Name);
        }

        private void button_TestAlarm_Refresh_Click(object sender, EventArgs e)
        {
            Reload_ListView(listView_TestAlarm, PrivateProfile.IniFileFullname(PrivateProfile.IniFileIndex.Nim2SQL));
        }

        private void button_IPFilter_Refresh_Click(object sender, EventArgs e)
        {
            Reload_ListView(listView_IPFilter, PrivateProfile.IniFileFullname(PrivateProfile.IniFileIndex.Filter));
        }

        private void button_TagFilter_Refresh_Click(object sender, EventArgs e)
        {
            Reload_ListView(listView_TagFilter, PrivateProfile.IniFileFullname(PrivateProfile.IniFileIndex.Filter));
        }

        private void button_Conversion_Refresh_Click(object sender, EventArgs e)
        {
            Reload_ListView(listView_Conversion, PrivateProfile.IniFileFullname(PrivateProfile.IniFileIndex.Filter));
        }

        /// <summary>
        /// Shared by checkboxes that persist themselves. The checkbox Name is the key in the Setup
        /// ini General section, the same key the constructor reads back.
        /// </summary>
        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cb = (CheckBox) sender;
            PrivateProfile.WriteIniFileInt(PrivateProfile.IniFileFullname(PrivateProfile.IniFileIndex.Setup), "General", cb.Name, ( cb.Checked == true ? 1 : 0 ));
        }

        /// <summary>
        /// The WinForms Timer keeps its default interval of 100 ms here, since the designer sets
        /// none, and that interval is passed to the connection as the elapsed time.
        /// </summary>
        private void timer_System_Tick(object sender, EventArgs e)
        {
            Nim2SQLConnection.CyclicCleanup(timer_System.Interval);
        }

        /// <summary>
        /// Runs on every close, including the one started by Exit.
        /// </summary>
        private void Nim2SQLSetup_Main_FormClosing(object sender, FormClosingEventArgs e)
        {
            Nim2SQLConnection.Shutdown();
        }

        /// <summary>
        /// Wires the log delegates and then opens the connection with settings from the Setup ini
        /// file. The timer starts last so its first tick already finds a connection.
        /// </summary>
        private void Nim2SQLSetup_Main_Load(object sender, EventArgs e)
        {
            DelegateAddDebugListItem = new AddDebugListItem(AddDebugListItemMethod);
            DelegateAddSysLogListItem = new AddSysLogListItem(AddSysLogListItemMethod);
            DelegateAddAlarmLogListItem = new AddAlarmLogListItem(AddAlarmLogListItemMethod);
            // This form is handed to the client. Missing keys give an empty address and zero
            // intervals.
            Nim2SQLConnection = new TcpSocketClient(this,
                                                    PrivateProfile.GetIniFileString(DefaultIniFile, "General", "Nim2SQLAddress", ""),
                                                    PrivateProfile.GetIniFileInt(DefaultIniFile, "General", "KeepAliveInterval", 0),
                                                    PrivateProfile.GetIniFileInt(DefaultIniFile, "General", "ReconnectInterval", 0));
            timer_System.Start();
        }

        // INTERNAL ITEMS
        public delegate void AddDebugListItem(string[] sFields);
        public delegate void AddSysLogListItem(string[] sFields);
        public delegate void AddAlarmLogListItem(string[] sFields);
        /// <summary>
        /// Public fields that hold the three log methods below. Load sets them before the
        /// connection is created.
        /// </summary>
        public AddDebugListItem DelegateAddDebugListItem;
        public AddSysLogListItem DelegateAddSysLogListItem;
        public AddAlarmLogListItem DelegateAddAlarmLogListItem;

        public ListViewItem lvLastItem;

        /// <summary>
        /// Handles one record for the debug list. sFields[0] is either a control word or a record
        /// kind, and data records carry their columns from sFields[1] on.
        /// </summary>
        public void AddDebugListItemMethod(string[] sFields)
        {
            if (sFields.GetLength(0) == 0)
            {
                return;
            }

            // Hides the list and removes every source or destination filter from the menu until a
            // later DEBUG_REFILLED shows the list again. The rows already in the list are not
            // removed here.
            if (sFields[0] == "DEBUG_CLEAR")
            {
                listView_Debug.Visible = false;
                this.toolStripMenuItem_ShowDebugInfo.DropDownItems.Clear();
                this.toolStripMenuItem_ShowDebugInfo.Enabled = false;
                return;
            }

            // Adds one checkable filter entry named by sFields[1]. Its checked state comes from
            // the Setup key "Debug_" plus that name, which defaults to shown.
            if ( sFields[0] == "DEBUG_ADD_SOURCEORDESTINATION" ) {
                ToolStripMenuItem tsSoD = (ToolStripMenuItem)this.toolStripMenuItem_ShowDebugInfo.DropDownItems.Add(sFields[1]);
                tsSoD.CheckOnClick = true;
                tsSoD.Tag = sFields[1];
                // The handler is attached before Checked is set, so loading a saved 1 raises
                // toolStripMenuItem_ShowDebugInfos_CheckChanged and writes that value back.
                tsSoD.CheckedChanged += new EventHandler(toolStripMenuItem_ShowDebugInfos_CheckChanged);
                tsSoD.Checked = (PrivateProfile.GetIniFileInt(PrivateProfile.IniFileFullname(PrivateProfile.IniFileIndex.Setup), "General", "Debug_" + tsSoD.Tag.ToString(), 1) == 0 ? false : true);
                this.toolStripMenuItem_ShowDebugInfo.Enabled = true;
                return;
            }

            if (sFields[0] == "DEBUG_REFILLED")
            {
                listView_Debug.Visible = true;
                return;
            }

            if (sFields.GetLength(0) < 2)
            {
                return;
            }

            // sFields[3] lands in the Source/Destination column. A record whose source matches an
            // unchecked filter entry, ignoring case, is dropped, while a match on a checked entry
            // or no match at all is shown.
            foreach (ToolStripMenuItem tsmiFilter in this.toolStripMenuItem_ShowDebugInfo.DropDownItems)
            {
                if ( tsmiFilter.Text.Equals(sFields[3], StringComparison.OrdinalIgnoreCase ))
                {
                    if ( tsmiFilter.Checked ) {
                        break;
                    }
                    return;
                }
            }

            // sFields[1] fills the Date column and sFields[2] to sFields[6] fill the other five.
            // For example, ["X","2017-01-01","12:00:00","PLC1","Alarm","<","data"] puts PLC1 under
            // Source/Destination and "<" under Direction.
            ListViewItem lvItem = listView_Debug.Items.Add(sFields[1]);

            for (int i = 1; i < listView_Debug.Columns.Count && i + 1 < sFields.GetLength(0); i++) {
                lvItem.SubItems.Add(sFields[i + 1]);
            }

            // Keeps at most 200 rows by removing the oldest rows, the ones at the top, after each
            // add.
            while (listView_Debug.Items.Count > 200)
            {
                listView_Debug.Items.RemoveAt(0);
            }
        }

        /// <summary>
        /// Same control words and field layout as the debug list. sFields[1] is the date, followed
        /// by at most two more cells for Time and Event, and this list has no row limit.
        /// </summary>
        public void AddSysLogListItemMethod(string[] sFields)
        {
            if (sFields.GetLength(0) == 0)
            {
                return;
            }

            if (sFields[0] == "SYSLOG_CLEAR")
            {
                listView_SysLog.Visible = false;
                return;
            }

            if (sFields[0] == "SYSLOG_REFILLED")
            {
                listView_SysLog.Visible = true;
                return;
            }

            if (sFields.GetLength(0) < 2)
            {
                return;
            }

            ListViewItem lvItem = listView_SysLog.Items.Add(sFields[1]);

            for (int i = 1; i < listView_SysLog.Columns.Count && i + 1 < sFields.GetLength(0); i++)
            {
                lvItem.SubItems.Add(sFields[i + 1]);
            }
        }
        /// <summary>
        /// sFields[1] is the status image index and sFields[2] the date, so at least three fields
        /// are needed for a row.
        /// </summary>
        public void AddAlarmLogListItemMethod(string[] sFields)
        {
            if (sFields.GetLength(0) == 0)
            {
                return;
            }

            if (sFields[0] == "ALARMLOG_CLEAR")
            {
                listView_AlarmLog.Visible = false;
                return;
            }

            if (sFields[0] == "ALARMLOG_REFILLED")
            {
                listView_AlarmLog.Visible = true;
                return;
            }

            if (sFields.GetLength(0) < 3)
            {
                return;
            }

            // In imageList_Status, index 0, 1 and 2 are keyed as the green, red and blue dot; a
            // non-numeric sFields[1] makes Int32.Parse throw.
            ListViewItem lvItem = listView_AlarmLog.Items.Add(sFields[2]);
            lvItem.ImageIndex = Int32.Parse( sFields[1] );

            // The fields are shifted by two, so sFields[3] fills Time and the rest follow the 23
            // columns in order, stopping at whichever runs out first.
            for (int i = 1; i < listView_AlarmLog.Columns.Count && i + 2 < sFields.GetLength(0); i++)
            {
                lvItem.SubItems.Add(sFields[i + 2]);
            }
        }

        /// <summary>
        /// Any failure in creating the controller or starting the Windows service named Nim2SQL
        /// only shows an error box.
        /// </summary>
        private void toolStripMenuItem_StartServer_Click(object sender, EventArgs e)
        {
            try
            {
                ServiceController Nim2SQL = new ServiceController("Nim2SQL");
                Nim2SQL.Start();
            }
            catch
            {
                MessageBox.Show("Could not start Nim2SQL!", "Nim2SQL Setup", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void toolStripMenuItem_StopServer_Click(object sender, EventArgs e)
        {
            try
            {
                ServiceController Nim2SQL = new ServiceController("Nim2SQL");
                Nim2SQL.Stop();
            }
            catch
            {
                MessageBox.Show("Could not stop Nim2SQL!", "Nim2SQL Setup", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        
        /// <summary>
        /// Refreshes the Start and Stop items each time the File menu opens. If the service status
        /// cannot be read, for example because no service by that name exists, both items are
        /// disabled.
        /// </summary>
        private void toolStripMenuItem_File_DropDownOpened(object sender, EventArgs e)
        {
            try
            {
                ServiceController Nim2SQL = new ServiceController("Nim2SQL");
                // Only the Running status enables Stop. Every other status, including pending
                // ones, enables Start instead.
                toolStripMenuItem_StopServer.Enabled = (Nim2SQL.Status == ServiceControllerStatus.Running);
                toolStripMenuItem_StartServer.Enabled = !toolStripMenuItem_StopServer.Enabled;
            }
            catch
            {
                toolStripMenuItem_StopServer.Enabled = false;
                toolStripMenuItem_StartServer.Enabled = false;
            }
        }

        /// <summary>
        /// Builds one tab-separated line: "TESTALARM", the status, then 1 if the Disable DB box is
        /// checked or 0 if not, then every cell of the selected row starting with its description,
        /// ended by CRLF. Active on "Pump" with DB enabled gives
        /// "TESTALARM\t1\t0\tPump\t&lt;date&gt;\t&lt;time&gt;..." through T15.
        /// </summary>
        private void TestAlarm_Send(int Status)
        {
            string TestAlarmMessage = "TESTALARM\t" + Status.ToString();
            // Lägg på DBTest kolumnen
            TestAlarmMessage += "\t";
            TestAlarmMessage += (checkBox_TestAlarm_BlockTestAlarms_DB.Checked == false) ? "0" : "1";

            // Sends nothing and prompts instead when no row is selected, which can happen because
            // the buttons stay enabled after the selection is lost.
            if (listView_TestAlarm.SelectedItems.Count > 0)
            {
                foreach (ListViewItem.ListViewSubItem lvSubItem in listView_TestAlarm.SelectedItems[0].SubItems)
                {
                    TestAlarmMessage += "\t";
                    TestAlarmMessage += lvSubItem.Text;
                }
                
                // The trailing CRLF ends the record, and 0, 1 and 2 come from the Inactive, Active
                // and Acked buttons below.
                TestAlarmMessage += "\r\n";

                Nim2SQLConnection.SendString(TestAlarmMessage);
            }
            else
            {
                MessageBox.Show("Select alarm to test", "Nim2SQL Setup", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void button_TestAlarm_Inactive_Click(object sender, EventArgs e)
        {
            TestAlarm_Send(0);
        }

        private void button_TestAlarm_Active_Click(object sender, EventArgs e)
        {
            TestAlarm_Send(1);
        }

        private void button_TestAlarm_Acked_Click(object sender, EventArgs e)
        {
            TestAlarm_Send(2);
        }

        /// <summary>
        /// Only ever enables the four action buttons, which the designer starts disabled; losing
        /// the selection does not disable them again.
        /// </summary>
        private void listView_TestAlarm_SelectedIndexChanged(object sender, EventArgs e)
        {
            button_TestAlarm_Inactive.Enabled = true;
            button_TestAlarm_Active.Enabled = true;
            button_TestAlarm_Acked.Enabled = true;
            button_TestAlarm_SetTime.Enabled = true;
        }

        /// <summary>
        /// Cells 1 and 2 are the Date and Time columns by the order of the columns in the
        /// test-alarm list. The change is saved right away in the Nim2SQL ini file.
        /// </summary>
        private void button_TestAlarm_SetTime_Click(object sender, EventArgs e)
        {
            if (listView_TestAlarm.SelectedItems.Count > 0)
            {
                // This uses yyyy-MM-dd, while Add_Item fills new rows with the culture's short
                // date format.
                listView_TestAlarm.SelectedItems[0].SubItems[1].Text = System.DateTime.Now.ToString("yyyy-MM-dd");
                listView_TestAlarm.SelectedItems[0].SubItems[2].Text = System.DateTime.Now.ToString("HH:mm:ss");
                Store_Item(listView_TestAlarm, listView_TestAlarm.SelectedItems[0], PrivateProfile.IniFileFullname(PrivateProfile.IniFileIndex.Nim2SQL));
            }
        }
        
        private void toolStripMenuItem_ShowDebugInfos_CheckChanged(object sender, EventArgs e)
        {
            ToolStripMenuItem tsme = (ToolStripMenuItem) sender;
            PrivateProfile.WriteIniFileInt(PrivateProfile.IniFileFullname(PrivateProfile.IniFileIndex.Setup), "General", "Debug_" + tsme.Tag.ToString(), (tsme.Checked == true ? 1 : 0));
        }

        /// <summary>
        /// Appends a stamped block with every debug row to Debug.txt in the SysLogFiles folder
        /// under the application path. Each cell is followed by a tab, and a blank line ends the
        /// block.
        /// </summary>
        private void toolStripMenuItem_SaveDebugInfo_Click(object sender, EventArgs e)
        {
            string SysLogPath = PrivateProfile.ApplicationPath() + "\\SysLogFiles";

            string DebugFile = SysLogPath + "\\Debug.txt";

            // File.AppendText creates Debug.txt when it is missing, but throws if the SysLogFiles
            // folder does not exist.
            StreamWriter tw = File.AppendText(DebugFile);

            tw.WriteLine("------------------------------------------------------------------------------------------------------------------------");
            tw.WriteLine(String.Format("Debug information was saved {0:yyyy-MM-dd} {0:HH:mm:ss}", DateTime.Now));
            tw.WriteLine("------------------------------------------------------------------------------------------------------------------------");

            // Only the rows still in the list are written, which is at most the last 200 because
            // of the limit in AddDebugListItemMethod.
            foreach (ListViewItem lvItem in listView_Debug.Items)
            {
                foreach (ListViewItem.ListViewSubItem lvSubItem in lvItem.SubItems)
                {
                    tw.Write(lvSubItem.Text);
                    tw.Write("\t");
                }
                tw.WriteLine("");
            }
            tw.WriteLine("");
            tw.Close();
            MessageBox.Show("Saved debug information to '" + DebugFile + "'", "Save debug information", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Close raises FormClosing, whose handler calls Shutdown again, so Exit reaches Shutdown
        /// twice.
        /// </summary>
        private void ToolStripMenuItem_Exit_Click(object sender, EventArgs e)
        {
            Nim2SQLConnection.Shutdown();
            this.Close();
        }
    }
}
