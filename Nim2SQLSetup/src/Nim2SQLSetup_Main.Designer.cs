namespace Nim2SQLSetup
{
    partial class Nim2SQLSetup_Main
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Nim2SQLSetup_Main));
            this.tabControl_Main = new System.Windows.Forms.TabControl();
            this.tabPage_AlarmLog = new System.Windows.Forms.TabPage();
            this.listView_AlarmLog = new System.Windows.Forms.ListView();
            this.columnHeader_AlarmLog_Date = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_AlarmLog_Time = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_AlarmLog_Source = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_AlarmLog_Filter = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_AlarmLog_Destinations = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_AlarmLog_FakeDB = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_AlarmLog_EventId = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_AlarmLog_T0 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_AlarmLog_T1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_AlarmLog_T2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_AlarmLog_T3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_AlarmLog_T4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_AlarmLog_T5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_AlarmLog_T6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_AlarmLog_T7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_AlarmLog_T8 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_AlarmLog_T9 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_AlarmLog_T10 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_AlarmLog_T11 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_AlarmLog_T12 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_AlarmLog_T13 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_AlarmLog_T14 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_AlarmLog_T15 = new System.Windows.Forms.ColumnHeader();
            this.imageList_Status = new System.Windows.Forms.ImageList(this.components);
            this.tabPage_SysLog = new System.Windows.Forms.TabPage();
            this.listView_SysLog = new System.Windows.Forms.ListView();
            this.columnHeader_SysLog_Date = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_SysLog_Time = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_SysLog_Description = new System.Windows.Forms.ColumnHeader();
            this.tabPage_Debug = new System.Windows.Forms.TabPage();
            this.listView_Debug = new System.Windows.Forms.ListView();
            this.columnHeader_Debug_Date = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_Debug_Time = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_Debug_SourceOrDestination = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_Debug_System = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_Debug_Direction = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_Debug_Data = new System.Windows.Forms.ColumnHeader();
            this.tabPage_TestAlarm = new System.Windows.Forms.TabPage();
            this.button_TestAlarm_SetTime = new System.Windows.Forms.Button();
            this.checkBox_TestAlarm_BlockTestAlarms_DB = new System.Windows.Forms.CheckBox();
            this.button_TestAlarm_Acked = new System.Windows.Forms.Button();
            this.button_TestAlarm_Inactive = new System.Windows.Forms.Button();
            this.button_TestAlarm_Active = new System.Windows.Forms.Button();
            this.button_TestAlarm_Refresh = new System.Windows.Forms.Button();
            this.button_TestAlarm_Remove = new System.Windows.Forms.Button();
            this.button_TestAlarm_Add = new System.Windows.Forms.Button();
            this.groupBox_TestAlarm = new System.Windows.Forms.GroupBox();
            this.listView_TestAlarm = new System.Windows.Forms.ListView();
            this.columnHeader_TestAlarm_Description = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_TestAlarm_Date = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_TestAlarm_Time = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_TestAlarm_IPAddress = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_TestAlarm_T0 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_TestAlarm_T1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_TestAlarm_T2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_TestAlarm_T3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_TestAlarm_T4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_TestAlarm_T5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_TestAlarm_T6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_TestAlarm_T7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_TestAlarm_T8 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_TestAlarm_T9 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_TestAlarm_T10 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_TestAlarm_T11 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_TestAlarm_T12 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_TestAlarm_T13 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_TestAlarm_T14 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_TestAlarm_T15 = new System.Windows.Forms.ColumnHeader();
            this.tabPage_TagFilter = new System.Windows.Forms.TabPage();
            this.button_TagFilter_Refresh = new System.Windows.Forms.Button();
            this.button_TagFilter_Remove = new System.Windows.Forms.Button();
            this.button_TagFilter_Add = new System.Windows.Forms.Button();
            this.groupBox_Tag = new System.Windows.Forms.GroupBox();
            this.listView_TagFilter = new System.Windows.Forms.ListView();
            this.columnHeader_TagFilter_Description = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_TagFilter_Tag = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_TagFilter_DB1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_TagFilter_DB2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_TagFilter_DB3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_TagFilter_DB4 = new System.Windows.Forms.ColumnHeader();
            this.imageList_Stuff = new System.Windows.Forms.ImageList(this.components);
            this.tabPage_IPFilter = new System.Windows.Forms.TabPage();
            this.button_IPFilter_Refresh = new System.Windows.Forms.Button();
            this.button_IPFilter_Remove = new System.Windows.Forms.Button();
            this.button_IPFilter_Add = new System.Windows.Forms.Button();
            this.groupBox_IP = new System.Windows.Forms.GroupBox();
            this.listView_IPFilter = new System.Windows.Forms.ListView();
            this.columnHeader_IPFilter_Description = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_IPFilter_IPAddress = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_IPFilter_DB1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_IPFilter_DB2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_IPFilter_DB3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_IPFilter_DB4 = new System.Windows.Forms.ColumnHeader();
            this.tabPage_Conversion = new System.Windows.Forms.TabPage();
            this.button_Conversion_Refresh = new System.Windows.Forms.Button();
            this.button_Conversion_Remove = new System.Windows.Forms.Button();
            this.button_Conversion_Add = new System.Windows.Forms.Button();
            this.groupBox_Conversion = new System.Windows.Forms.GroupBox();
            this.listView_Conversion = new System.Windows.Forms.ListView();
            this.columnHeader_Conversion_Description = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_Conversion_IPAddress = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_Conversion_Table = new System.Windows.Forms.ColumnHeader();
            this.testToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip_Main = new System.Windows.Forms.MenuStrip();
            this.toolStripMenuItem_File = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_StartServer = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_StopServer = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem_ShowDebugInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_ShowDebugInfos = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_SaveDebugInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolStripMenuItem_Exit = new System.Windows.Forms.ToolStripMenuItem();
            this.timer_System = new System.Windows.Forms.Timer(this.components);
            this.tabControl_Main.SuspendLayout();
            this.tabPage_AlarmLog.SuspendLayout();
            this.tabPage_SysLog.SuspendLayout();
            this.tabPage_Debug.SuspendLayout();
            this.tabPage_TestAlarm.SuspendLayout();
            this.groupBox_TestAlarm.SuspendLayout();
            this.tabPage_TagFilter.SuspendLayout();
            this.groupBox_Tag.SuspendLayout();
            this.tabPage_IPFilter.SuspendLayout();
            this.groupBox_IP.SuspendLayout();
            this.tabPage_Conversion.SuspendLayout();
            this.groupBox_Conversion.SuspendLayout();
            this.menuStrip_Main.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl_Main
            // 
            this.tabControl_Main.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl_Main.Controls.Add(this.tabPage_AlarmLog);
            this.tabControl_Main.Controls.Add(this.tabPage_SysLog);
            this.tabControl_Main.Controls.Add(this.tabPage_Debug);
            this.tabControl_Main.Controls.Add(this.tabPage_TestAlarm);
            this.tabControl_Main.Controls.Add(this.tabPage_TagFilter);
            this.tabControl_Main.Controls.Add(this.tabPage_IPFilter);
            this.tabControl_Main.Controls.Add(this.tabPage_Conversion);
            this.tabControl_Main.Location = new System.Drawing.Point(0, 37);
            this.tabControl_Main.Margin = new System.Windows.Forms.Padding(4);
            this.tabControl_Main.Name = "tabControl_Main";
            this.tabControl_Main.SelectedIndex = 0;
            this.tabControl_Main.Size = new System.Drawing.Size(1117, 687);
            this.tabControl_Main.TabIndex = 0;
            this.tabControl_Main.Tag = "";
            this.tabControl_Main.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControl_Main_Selected);
            // 
            // tabPage_AlarmLog
            // 
            this.tabPage_AlarmLog.Controls.Add(this.listView_AlarmLog);
            this.tabPage_AlarmLog.Location = new System.Drawing.Point(4, 25);
            this.tabPage_AlarmLog.Margin = new System.Windows.Forms.Padding(4);
            this.tabPage_AlarmLog.Name = "tabPage_AlarmLog";
            this.tabPage_AlarmLog.Padding = new System.Windows.Forms.Padding(4);
            this.tabPage_AlarmLog.Size = new System.Drawing.Size(1109, 658);
            this.tabPage_AlarmLog.TabIndex = 0;
            this.tabPage_AlarmLog.Text = "Alarm log";
            this.tabPage_AlarmLog.UseVisualStyleBackColor = true;
            // 
            // listView_AlarmLog
            // 
            this.listView_AlarmLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listView_AlarmLog.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader_AlarmLog_Date,
            this.columnHeader_AlarmLog_Time,
            this.columnHeader_AlarmLog_Source,
            this.columnHeader_AlarmLog_Filter,
            this.columnHeader_AlarmLog_Destinations,
            this.columnHeader_AlarmLog_FakeDB,
            this.columnHeader_AlarmLog_EventId,
            this.columnHeader_AlarmLog_T0,
            this.columnHeader_AlarmLog_T1,
            this.columnHeader_AlarmLog_T2,
            this.columnHeader_AlarmLog_T3,
            this.columnHeader_AlarmLog_T4,
            this.columnHeader_AlarmLog_T5,
            this.columnHeader_AlarmLog_T6,
            this.columnHeader_AlarmLog_T7,
            this.columnHeader_AlarmLog_T8,
            this.columnHeader_AlarmLog_T9,
            this.columnHeader_AlarmLog_T10,
            this.columnHeader_AlarmLog_T11,
            this.columnHeader_AlarmLog_T12,
            this.columnHeader_AlarmLog_T13,
            this.columnHeader_AlarmLog_T14,
            this.columnHeader_AlarmLog_T15});
            this.listView_AlarmLog.FullRowSelect = true;
            this.listView_AlarmLog.GridLines = true;
            this.listView_AlarmLog.Location = new System.Drawing.Point(4, 4);
            this.listView_AlarmLog.Margin = new System.Windows.Forms.Padding(4);
            this.listView_AlarmLog.MultiSelect = false;
            this.listView_AlarmLog.Name = "listView_AlarmLog";
            this.listView_AlarmLog.Size = new System.Drawing.Size(1097, 646);
            this.listView_AlarmLog.SmallImageList = this.imageList_Status;
            this.listView_AlarmLog.TabIndex = 1;
            this.listView_AlarmLog.Tag = "AlarmLog";
            this.listView_AlarmLog.UseCompatibleStateImageBehavior = false;
            this.listView_AlarmLog.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader_AlarmLog_Date
            // 
            this.columnHeader_AlarmLog_Date.Tag = "Date";
            this.columnHeader_AlarmLog_Date.Text = "Date";
            this.columnHeader_AlarmLog_Date.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader_AlarmLog_Date.Width = 70;
            // 
            // columnHeader_AlarmLog_Time
            // 
            this.columnHeader_AlarmLog_Time.Tag = "Time";
            this.columnHeader_AlarmLog_Time.Text = "Time";
            this.columnHeader_AlarmLog_Time.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader_AlarmLog_Time.Width = 70;
            // 
            // columnHeader_AlarmLog_Source
            // 
            this.columnHeader_AlarmLog_Source.Tag = "IPAddress";
            this.columnHeader_AlarmLog_Source.Text = "Sender IP";
            this.columnHeader_AlarmLog_Source.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader_AlarmLog_Source.Width = 109;
            // 
            // columnHeader_AlarmLog_Filter
            // 
            this.columnHeader_AlarmLog_Filter.Tag = "Filter";
            this.columnHeader_AlarmLog_Filter.Text = "Applied Filter";
            this.columnHeader_AlarmLog_Filter.Width = 97;
            // 
            // columnHeader_AlarmLog_Destinations
            // 
            this.columnHeader_AlarmLog_Destinations.Tag = "Destinations";
            this.columnHeader_AlarmLog_Destinations.Text = "Destinations";
            this.columnHeader_AlarmLog_Destinations.Width = 101;
            // 
            // columnHeader_AlarmLog_FakeDB
            // 
            this.columnHeader_AlarmLog_FakeDB.Tag = "FakeDB";
            this.columnHeader_AlarmLog_FakeDB.Text = "Simulate DB";
            this.columnHeader_AlarmLog_FakeDB.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // columnHeader_AlarmLog_EventId
            // 
            this.columnHeader_AlarmLog_EventId.Tag = "EventId";
            this.columnHeader_AlarmLog_EventId.Text = "Event Id";
            this.columnHeader_AlarmLog_EventId.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader_AlarmLog_EventId.Width = 78;
            // 
            // columnHeader_AlarmLog_T0
            // 
            this.columnHeader_AlarmLog_T0.Tag = "T0";
            this.columnHeader_AlarmLog_T0.Text = "T0 (Tag)";
            this.columnHeader_AlarmLog_T0.Width = 101;
            // 
            // columnHeader_AlarmLog_T1
            // 
            this.columnHeader_AlarmLog_T1.Tag = "T1";
            this.columnHeader_AlarmLog_T1.Text = "T1 (Area)";
            this.columnHeader_AlarmLog_T1.Width = 101;
            // 
            // columnHeader_AlarmLog_T2
            // 
            this.columnHeader_AlarmLog_T2.Tag = "T2";
            this.columnHeader_AlarmLog_T2.Text = "T2 (Category)";
            this.columnHeader_AlarmLog_T2.Width = 101;
            // 
            // columnHeader_AlarmLog_T3
            // 
            this.columnHeader_AlarmLog_T3.Tag = "T3";
            this.columnHeader_AlarmLog_T3.Text = "T3 (Name)";
            this.columnHeader_AlarmLog_T3.Width = 101;
            // 
            // columnHeader_AlarmLog_T4
            // 
            this.columnHeader_AlarmLog_T4.Tag = "T4";
            this.columnHeader_AlarmLog_T4.Text = "T4 (Description)";
            this.columnHeader_AlarmLog_T4.Width = 101;
            // 
            // columnHeader_AlarmLog_T5
            // 
            this.columnHeader_AlarmLog_T5.Tag = "T5";
            this.columnHeader_AlarmLog_T5.Text = "T5";
            this.columnHeader_AlarmLog_T5.Width = 101;
            // 
            // columnHeader_AlarmLog_T6
            // 
            this.columnHeader_AlarmLog_T6.Tag = "T6";
            this.columnHeader_AlarmLog_T6.Text = "T6";
            this.columnHeader_AlarmLog_T6.Width = 101;
            // 
            // columnHeader_AlarmLog_T7
            // 
            this.columnHeader_AlarmLog_T7.Tag = "T7";
            this.columnHeader_AlarmLog_T7.Text = "T7";
            this.columnHeader_AlarmLog_T7.Width = 101;
            // 
            // columnHeader_AlarmLog_T8
            // 
            this.columnHeader_AlarmLog_T8.Tag = "T8";
            this.columnHeader_AlarmLog_T8.Text = "T8";
            this.columnHeader_AlarmLog_T8.Width = 101;
            // 
            // columnHeader_AlarmLog_T9
            // 
            this.columnHeader_AlarmLog_T9.Tag = "T9";
            this.columnHeader_AlarmLog_T9.Text = "T9";
            this.columnHeader_AlarmLog_T9.Width = 101;
            // 
            // columnHeader_AlarmLog_T10
            // 
            this.columnHeader_AlarmLog_T10.Tag = "T10";
            this.columnHeader_AlarmLog_T10.Text = "T10";
            this.columnHeader_AlarmLog_T10.Width = 101;
            // 
            // columnHeader_AlarmLog_T11
            // 
            this.columnHeader_AlarmLog_T11.Tag = "T11";
            this.columnHeader_AlarmLog_T11.Text = "T11";
            this.columnHeader_AlarmLog_T11.Width = 101;
            // 
            // columnHeader_AlarmLog_T12
            // 
            this.columnHeader_AlarmLog_T12.Tag = "T12";
            this.columnHeader_AlarmLog_T12.Text = "T12";
            this.columnHeader_AlarmLog_T12.Width = 101;
            // 
            // columnHeader_AlarmLog_T13
            // 
            this.columnHeader_AlarmLog_T13.Tag = "T13";
            this.columnHeader_AlarmLog_T13.Text = "T13";
            this.columnHeader_AlarmLog_T13.Width = 101;
            // 
            // columnHeader_AlarmLog_T14
            // 
            this.columnHeader_AlarmLog_T14.Tag = "T14";
            this.columnHeader_AlarmLog_T14.Text = "T14";
            this.columnHeader_AlarmLog_T14.Width = 101;
            // 
            // columnHeader_AlarmLog_T15
            // 
            this.columnHeader_AlarmLog_T15.Tag = "T15";
            this.columnHeader_AlarmLog_T15.Text = "T15";
            this.columnHeader_AlarmLog_T15.Width = 101;
            // 
            // imageList_Status
            // 
            this.imageList_Status.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_Status.ImageStream")));
            this.imageList_Status.TransparentColor = System.Drawing.Color.White;
            this.imageList_Status.Images.SetKeyName(0, "Image Green Dot.bmp");
            this.imageList_Status.Images.SetKeyName(1, "Image Red Dot.bmp");
            this.imageList_Status.Images.SetKeyName(2, "Image Blue Dot.bmp");
            // 
            // tabPage_SysLog
            // 
            this.tabPage_SysLog.Controls.Add(this.listView_SysLog);
            this.tabPage_SysLog.Location = new System.Drawing.Point(4, 25);
            this.tabPage_SysLog.Margin = new System.Windows.Forms.Padding(4);
            this.tabPage_SysLog.Name = "tabPage_SysLog";
            this.tabPage_SysLog.Padding = new System.Windows.Forms.Padding(4);
            this.tabPage_SysLog.Size = new System.Drawing.Size(1109, 658);
            this.tabPage_SysLog.TabIndex = 6;
            this.tabPage_SysLog.Tag = "SysLog";
            this.tabPage_SysLog.Text = "System log";
            this.tabPage_SysLog.UseVisualStyleBackColor = true;
            // 
            // listView_SysLog
            // 
            this.listView_SysLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listView_SysLog.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader_SysLog_Date,
            this.columnHeader_SysLog_Time,
            this.columnHeader_SysLog_Description});
            this.listView_SysLog.FullRowSelect = true;
            this.listView_SysLog.GridLines = true;
            this.listView_SysLog.Location = new System.Drawing.Point(4, 4);
            this.listView_SysLog.Margin = new System.Windows.Forms.Padding(4);
            this.listView_SysLog.Name = "listView_SysLog";
            this.listView_SysLog.Size = new System.Drawing.Size(1097, 646);
            this.listView_SysLog.TabIndex = 1;
            this.listView_SysLog.UseCompatibleStateImageBehavior = false;
            this.listView_SysLog.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader_SysLog_Date
            // 
            this.columnHeader_SysLog_Date.Tag = "Date";
            this.columnHeader_SysLog_Date.Text = "Date";
            this.columnHeader_SysLog_Date.Width = 70;
            // 
            // columnHeader_SysLog_Time
            // 
            this.columnHeader_SysLog_Time.Tag = "Time";
            this.columnHeader_SysLog_Time.Text = "Time";
            this.columnHeader_SysLog_Time.Width = 70;
            // 
            // columnHeader_SysLog_Description
            // 
            this.columnHeader_SysLog_Description.Tag = "Description";
            this.columnHeader_SysLog_Description.Text = "Event";
            this.columnHeader_SysLog_Description.Width = 600;
            // 
            // tabPage_Debug
            // 
            this.tabPage_Debug.Controls.Add(this.listView_Debug);
            this.tabPage_Debug.Location = new System.Drawing.Point(4, 25);
            this.tabPage_Debug.Margin = new System.Windows.Forms.Padding(4);
            this.tabPage_Debug.Name = "tabPage_Debug";
            this.tabPage_Debug.Padding = new System.Windows.Forms.Padding(4);
            this.tabPage_Debug.Size = new System.Drawing.Size(1109, 658);
            this.tabPage_Debug.TabIndex = 1;
            this.tabPage_Debug.Text = "Debug";
            this.tabPage_Debug.UseVisualStyleBackColor = true;
            // 
            // listView_Debug
            // 
            this.listView_Debug.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listView_Debug.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader_Debug_Date,
            this.columnHeader_Debug_Time,
            this.columnHeader_Debug_SourceOrDestination,
            this.columnHeader_Debug_System,
            this.columnHeader_Debug_Direction,
            this.columnHeader_Debug_Data});
            this.listView_Debug.FullRowSelect = true;
            this.listView_Debug.GridLines = true;
            this.listView_Debug.Location = new System.Drawing.Point(4, 4);
            this.listView_Debug.Margin = new System.Windows.Forms.Padding(4);
            this.listView_Debug.Name = "listView_Debug";
            this.listView_Debug.Size = new System.Drawing.Size(1097, 646);
            this.listView_Debug.TabIndex = 0;
            this.listView_Debug.UseCompatibleStateImageBehavior = false;
            this.listView_Debug.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader_Debug_Date
            // 
            this.columnHeader_Debug_Date.Tag = "Date";
            this.columnHeader_Debug_Date.Text = "Date";
            this.columnHeader_Debug_Date.Width = 70;
            // 
            // columnHeader_Debug_Time
            // 
            this.columnHeader_Debug_Time.Tag = "Time";
            this.columnHeader_Debug_Time.Text = "Time";
            this.columnHeader_Debug_Time.Width = 70;
            // 
            // columnHeader_Debug_SourceOrDestination
            // 
            this.columnHeader_Debug_SourceOrDestination.Tag = "SourceOrDestination";
            this.columnHeader_Debug_SourceOrDestination.Text = "Source/Destination";
            // 
            // columnHeader_Debug_System
            // 
            this.columnHeader_Debug_System.Tag = "System";
            this.columnHeader_Debug_System.Text = "System";
            this.columnHeader_Debug_System.Width = 120;
            // 
            // columnHeader_Debug_Direction
            // 
            this.columnHeader_Debug_Direction.Tag = "Direction";
            this.columnHeader_Debug_Direction.Text = "Direction";
            this.columnHeader_Debug_Direction.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader_Debug_Direction.Width = 40;
            // 
            // columnHeader_Debug_Data
            // 
            this.columnHeader_Debug_Data.Tag = "Data";
            this.columnHeader_Debug_Data.Text = "Data";
            this.columnHeader_Debug_Data.Width = 520;
            // 
            // tabPage_TestAlarm
            // 
            this.tabPage_TestAlarm.Controls.Add(this.button_TestAlarm_SetTime);
            this.tabPage_TestAlarm.Controls.Add(this.checkBox_TestAlarm_BlockTestAlarms_DB);
            this.tabPage_TestAlarm.Controls.Add(this.button_TestAlarm_Acked);
            this.tabPage_TestAlarm.Controls.Add(this.button_TestAlarm_Inactive);
            this.tabPage_TestAlarm.Controls.Add(this.button_TestAlarm_Active);
            this.tabPage_TestAlarm.Controls.Add(this.button_TestAlarm_Refresh);
            this.tabPage_TestAlarm.Controls.Add(this.button_TestAlarm_Remove);
            this.tabPage_TestAlarm.Controls.Add(this.button_TestAlarm_Add);
            this.tabPage_TestAlarm.Controls.Add(this.groupBox_TestAlarm);
            this.tabPage_TestAlarm.Location = new System.Drawing.Point(4, 25);
            this.tabPage_TestAlarm.Margin = new System.Windows.Forms.Padding(4);
            this.tabPage_TestAlarm.Name = "tabPage_TestAlarm";
            this.tabPage_TestAlarm.Padding = new System.Windows.Forms.Padding(4);
            this.tabPage_TestAlarm.Size = new System.Drawing.Size(1109, 658);
            this.tabPage_TestAlarm.TabIndex = 2;
            this.tabPage_TestAlarm.Text = "Test alarm";
            this.tabPage_TestAlarm.UseVisualStyleBackColor = true;
            // 
            // button_TestAlarm_SetTime
            // 
            this.button_TestAlarm_SetTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_TestAlarm_SetTime.Enabled = false;
            this.button_TestAlarm_SetTime.Location = new System.Drawing.Point(957, 265);
            this.button_TestAlarm_SetTime.Margin = new System.Windows.Forms.Padding(4);
            this.button_TestAlarm_SetTime.Name = "button_TestAlarm_SetTime";
            this.button_TestAlarm_SetTime.Size = new System.Drawing.Size(119, 30);
            this.button_TestAlarm_SetTime.TabIndex = 14;
            this.button_TestAlarm_SetTime.Tag = "";
            this.button_TestAlarm_SetTime.Text = "Set actual time";
            this.button_TestAlarm_SetTime.UseVisualStyleBackColor = true;
            this.button_TestAlarm_SetTime.Click += new System.EventHandler(this.button_TestAlarm_SetTime_Click);
            // 
            // checkBox_TestAlarm_BlockTestAlarms_DB
            // 
            this.checkBox_TestAlarm_BlockTestAlarms_DB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBox_TestAlarm_BlockTestAlarms_DB.AutoSize = true;
            this.checkBox_TestAlarm_BlockTestAlarms_DB.Location = new System.Drawing.Point(972, 192);
            this.checkBox_TestAlarm_BlockTestAlarms_DB.Margin = new System.Windows.Forms.Padding(4);
            this.checkBox_TestAlarm_BlockTestAlarms_DB.Name = "checkBox_TestAlarm_BlockTestAlarms_DB";
            this.checkBox_TestAlarm_BlockTestAlarms_DB.Size = new System.Drawing.Size(100, 21);
            this.checkBox_TestAlarm_BlockTestAlarms_DB.TabIndex = 12;
            this.checkBox_TestAlarm_BlockTestAlarms_DB.Text = "Disable DB";
            this.checkBox_TestAlarm_BlockTestAlarms_DB.UseVisualStyleBackColor = true;
            this.checkBox_TestAlarm_BlockTestAlarms_DB.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // button_TestAlarm_Acked
            // 
            this.button_TestAlarm_Acked.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_TestAlarm_Acked.Enabled = false;
            this.button_TestAlarm_Acked.Location = new System.Drawing.Point(957, 143);
            this.button_TestAlarm_Acked.Margin = new System.Windows.Forms.Padding(4);
            this.button_TestAlarm_Acked.Name = "button_TestAlarm_Acked";
            this.button_TestAlarm_Acked.Size = new System.Drawing.Size(119, 30);
            this.button_TestAlarm_Acked.TabIndex = 11;
            this.button_TestAlarm_Acked.Tag = "";
            this.button_TestAlarm_Acked.Text = "Test Acked";
            this.button_TestAlarm_Acked.UseVisualStyleBackColor = true;
            this.button_TestAlarm_Acked.Click += new System.EventHandler(this.button_TestAlarm_Acked_Click);
            // 
            // button_TestAlarm_Inactive
            // 
            this.button_TestAlarm_Inactive.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_TestAlarm_Inactive.Enabled = false;
            this.button_TestAlarm_Inactive.Location = new System.Drawing.Point(957, 69);
            this.button_TestAlarm_Inactive.Margin = new System.Windows.Forms.Padding(4);
            this.button_TestAlarm_Inactive.Name = "button_TestAlarm_Inactive";
            this.button_TestAlarm_Inactive.Size = new System.Drawing.Size(119, 30);
            this.button_TestAlarm_Inactive.TabIndex = 10;
            this.button_TestAlarm_Inactive.Tag = "";
            this.button_TestAlarm_Inactive.Text = "Test Inactive";
            this.button_TestAlarm_Inactive.UseVisualStyleBackColor = true;
            this.button_TestAlarm_Inactive.Click += new System.EventHandler(this.button_TestAlarm_Inactive_Click);
            // 
            // button_TestAlarm_Active
            // 
            this.button_TestAlarm_Active.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_TestAlarm_Active.Enabled = false;
            this.button_TestAlarm_Active.Location = new System.Drawing.Point(957, 106);
            this.button_TestAlarm_Active.Margin = new System.Windows.Forms.Padding(4);
            this.button_TestAlarm_Active.Name = "button_TestAlarm_Active";
            this.button_TestAlarm_Active.Size = new System.Drawing.Size(119, 30);
            this.button_TestAlarm_Active.TabIndex = 9;
            this.button_TestAlarm_Active.Tag = "";
            this.button_TestAlarm_Active.Text = "Test Active";
            this.button_TestAlarm_Active.UseVisualStyleBackColor = true;
            this.button_TestAlarm_Active.Click += new System.EventHandler(this.button_TestAlarm_Active_Click);
            // 
            // button_TestAlarm_Refresh
            // 
            this.button_TestAlarm_Refresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_TestAlarm_Refresh.Location = new System.Drawing.Point(957, 511);
            this.button_TestAlarm_Refresh.Margin = new System.Windows.Forms.Padding(4);
            this.button_TestAlarm_Refresh.Name = "button_TestAlarm_Refresh";
            this.button_TestAlarm_Refresh.Size = new System.Drawing.Size(119, 30);
            this.button_TestAlarm_Refresh.TabIndex = 8;
            this.button_TestAlarm_Refresh.Tag = "";
            this.button_TestAlarm_Refresh.Text = "Update";
            this.button_TestAlarm_Refresh.UseVisualStyleBackColor = true;
            this.button_TestAlarm_Refresh.Click += new System.EventHandler(this.button_TestAlarm_Refresh_Click);
            // 
            // button_TestAlarm_Remove
            // 
            this.button_TestAlarm_Remove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_TestAlarm_Remove.Location = new System.Drawing.Point(957, 474);
            this.button_TestAlarm_Remove.Margin = new System.Windows.Forms.Padding(4);
            this.button_TestAlarm_Remove.Name = "button_TestAlarm_Remove";
            this.button_TestAlarm_Remove.Size = new System.Drawing.Size(119, 30);
            this.button_TestAlarm_Remove.TabIndex = 6;
            this.button_TestAlarm_Remove.Tag = "";
            this.button_TestAlarm_Remove.Text = "Remove";
            this.button_TestAlarm_Remove.UseVisualStyleBackColor = true;
            this.button_TestAlarm_Remove.Click += new System.EventHandler(this.button_TestAlarm_Remove_Click);
            // 
            // button_TestAlarm_Add
            // 
            this.button_TestAlarm_Add.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_TestAlarm_Add.Location = new System.Drawing.Point(957, 437);
            this.button_TestAlarm_Add.Margin = new System.Windows.Forms.Padding(4);
            this.button_TestAlarm_Add.Name = "button_TestAlarm_Add";
            this.button_TestAlarm_Add.Size = new System.Drawing.Size(119, 30);
            this.button_TestAlarm_Add.TabIndex = 5;
            this.button_TestAlarm_Add.Tag = "";
            this.button_TestAlarm_Add.Text = "Add";
            this.button_TestAlarm_Add.UseVisualStyleBackColor = true;
            this.button_TestAlarm_Add.Click += new System.EventHandler(this.button_TestAlarm_Add_Click);
            // 
            // groupBox_TestAlarm
            // 
            this.groupBox_TestAlarm.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox_TestAlarm.Controls.Add(this.listView_TestAlarm);
            this.groupBox_TestAlarm.Location = new System.Drawing.Point(11, 10);
            this.groupBox_TestAlarm.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox_TestAlarm.Name = "groupBox_TestAlarm";
            this.groupBox_TestAlarm.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox_TestAlarm.Size = new System.Drawing.Size(924, 638);
            this.groupBox_TestAlarm.TabIndex = 4;
            this.groupBox_TestAlarm.TabStop = false;
            this.groupBox_TestAlarm.Text = "&TestAlarm";
            // 
            // listView_TestAlarm
            // 
            this.listView_TestAlarm.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader_TestAlarm_Description,
            this.columnHeader_TestAlarm_Date,
            this.columnHeader_TestAlarm_Time,
            this.columnHeader_TestAlarm_IPAddress,
            this.columnHeader_TestAlarm_T0,
            this.columnHeader_TestAlarm_T1,
            this.columnHeader_TestAlarm_T2,
            this.columnHeader_TestAlarm_T3,
            this.columnHeader_TestAlarm_T4,
            this.columnHeader_TestAlarm_T5,
            this.columnHeader_TestAlarm_T6,
            this.columnHeader_TestAlarm_T7,
            this.columnHeader_TestAlarm_T8,
            this.columnHeader_TestAlarm_T9,
            this.columnHeader_TestAlarm_T10,
            this.columnHeader_TestAlarm_T11,
            this.columnHeader_TestAlarm_T12,
            this.columnHeader_TestAlarm_T13,
            this.columnHeader_TestAlarm_T14,
            this.columnHeader_TestAlarm_T15});
            this.listView_TestAlarm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView_TestAlarm.FullRowSelect = true;
            this.listView_TestAlarm.GridLines = true;
            this.listView_TestAlarm.HideSelection = false;
            this.listView_TestAlarm.Location = new System.Drawing.Point(4, 19);
            this.listView_TestAlarm.Margin = new System.Windows.Forms.Padding(4);
            this.listView_TestAlarm.MultiSelect = false;
            this.listView_TestAlarm.Name = "listView_TestAlarm";
            this.listView_TestAlarm.Size = new System.Drawing.Size(916, 615);
            this.listView_TestAlarm.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listView_TestAlarm.TabIndex = 0;
            this.listView_TestAlarm.Tag = "TestAlarm";
            this.listView_TestAlarm.UseCompatibleStateImageBehavior = false;
            this.listView_TestAlarm.View = System.Windows.Forms.View.Details;
            this.listView_TestAlarm.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listView_MouseClick);
            this.listView_TestAlarm.SelectedIndexChanged += new System.EventHandler(this.listView_TestAlarm_SelectedIndexChanged);
            this.listView_TestAlarm.DoubleClick += new System.EventHandler(this.listView_DoubleClick);
            // 
            // columnHeader_TestAlarm_Description
            // 
            this.columnHeader_TestAlarm_Description.Tag = "Description";
            this.columnHeader_TestAlarm_Description.Text = "Description";
            this.columnHeader_TestAlarm_Description.Width = 200;
            // 
            // columnHeader_TestAlarm_Date
            // 
            this.columnHeader_TestAlarm_Date.Tag = "Date";
            this.columnHeader_TestAlarm_Date.Text = "Date";
            this.columnHeader_TestAlarm_Date.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader_TestAlarm_Date.Width = 70;
            // 
            // columnHeader_TestAlarm_Time
            // 
            this.columnHeader_TestAlarm_Time.Tag = "Time";
            this.columnHeader_TestAlarm_Time.Text = "Time";
            this.columnHeader_TestAlarm_Time.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader_TestAlarm_Time.Width = 70;
            // 
            // columnHeader_TestAlarm_IPAddress
            // 
            this.columnHeader_TestAlarm_IPAddress.Tag = "IPAddress";
            this.columnHeader_TestAlarm_IPAddress.Text = "Sender IP";
            this.columnHeader_TestAlarm_IPAddress.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader_TestAlarm_IPAddress.Width = 109;
            // 
            // columnHeader_TestAlarm_T0
            // 
            this.columnHeader_TestAlarm_T0.Tag = "T0";
            this.columnHeader_TestAlarm_T0.Text = "T0 (Tag)";
            this.columnHeader_TestAlarm_T0.Width = 101;
            // 
            // columnHeader_TestAlarm_T1
            // 
            this.columnHeader_TestAlarm_T1.Tag = "T1";
            this.columnHeader_TestAlarm_T1.Text = "T1 (Area)";
            this.columnHeader_TestAlarm_T1.Width = 101;
            // 
            // columnHeader_TestAlarm_T2
            // 
            this.columnHeader_TestAlarm_T2.Tag = "T2";
            this.columnHeader_TestAlarm_T2.Text = "T2 (Category)";
            this.columnHeader_TestAlarm_T2.Width = 101;
            // 
            // columnHeader_TestAlarm_T3
            // 
            this.columnHeader_TestAlarm_T3.Tag = "T3";
            this.columnHeader_TestAlarm_T3.Text = "T3 (Name)";
            this.columnHeader_TestAlarm_T3.Width = 101;
            // 
            // columnHeader_TestAlarm_T4
            // 
            this.columnHeader_TestAlarm_T4.Tag = "T4";
            this.columnHeader_TestAlarm_T4.Text = "T4 (Description)";
            this.columnHeader_TestAlarm_T4.Width = 101;
            // 
            // columnHeader_TestAlarm_T5
            // 
            this.columnHeader_TestAlarm_T5.Tag = "T5";
            this.columnHeader_TestAlarm_T5.Text = "T5 (Status)";
            this.columnHeader_TestAlarm_T5.Width = 101;
            // 
            // columnHeader_TestAlarm_T6
            // 
            this.columnHeader_TestAlarm_T6.Tag = "T6";
            this.columnHeader_TestAlarm_T6.Text = "T6";
            this.columnHeader_TestAlarm_T6.Width = 101;
            // 
            // columnHeader_TestAlarm_T7
            // 
            this.columnHeader_TestAlarm_T7.Tag = "T7";
            this.columnHeader_TestAlarm_T7.Text = "T7";
            this.columnHeader_TestAlarm_T7.Width = 101;
            // 
            // columnHeader_TestAlarm_T8
            // 
            this.columnHeader_TestAlarm_T8.Tag = "T8";
            this.columnHeader_TestAlarm_T8.Text = "T8";
            this.columnHeader_TestAlarm_T8.Width = 101;
            // 
            // columnHeader_TestAlarm_T9
            // 
            this.columnHeader_TestAlarm_T9.Tag = "T9";
            this.columnHeader_TestAlarm_T9.Text = "T9";
            this.columnHeader_TestAlarm_T9.Width = 101;
            // 
            // columnHeader_TestAlarm_T10
            // 
            this.columnHeader_TestAlarm_T10.Tag = "T10";
            this.columnHeader_TestAlarm_T10.Text = "T10";
            this.columnHeader_TestAlarm_T10.Width = 101;
            // 
            // columnHeader_TestAlarm_T11
            // 
            this.columnHeader_TestAlarm_T11.Tag = "T11";
            this.columnHeader_TestAlarm_T11.Text = "T11";
            this.columnHeader_TestAlarm_T11.Width = 101;
            // 
            // columnHeader_TestAlarm_T12
            // 
            this.columnHeader_TestAlarm_T12.Tag = "T12";
            this.columnHeader_TestAlarm_T12.Text = "T12";
            this.columnHeader_TestAlarm_T12.Width = 101;
            // 
            // columnHeader_TestAlarm_T13
            // 
            this.columnHeader_TestAlarm_T13.Tag = "T13";
            this.columnHeader_TestAlarm_T13.Text = "T13";
            this.columnHeader_TestAlarm_T13.Width = 101;
            // 
            // columnHeader_TestAlarm_T14
            // 
            this.columnHeader_TestAlarm_T14.Tag = "T14";
            this.columnHeader_TestAlarm_T14.Text = "T14";
            this.columnHeader_TestAlarm_T14.Width = 101;
            // 
            // columnHeader_TestAlarm_T15
            // 
            this.columnHeader_TestAlarm_T15.Tag = "T15";
            this.columnHeader_TestAlarm_T15.Text = "T15";
            this.columnHeader_TestAlarm_T15.Width = 101;
            // 
            // tabPage_TagFilter
            // 
            this.tabPage_TagFilter.Controls.Add(this.button_TagFilter_Refresh);
            this.tabPage_TagFilter.Controls.Add(this.button_TagFilter_Remove);
            this.tabPage_TagFilter.Controls.Add(this.button_TagFilter_Add);
            this.tabPage_TagFilter.Controls.Add(this.groupBox_Tag);
            this.tabPage_TagFilter.Location = new System.Drawing.Point(4, 25);
            this.tabPage_TagFilter.Margin = new System.Windows.Forms.Padding(4);
            this.tabPage_TagFilter.Name = "tabPage_TagFilter";
            this.tabPage_TagFilter.Padding = new System.Windows.Forms.Padding(4);
            this.tabPage_TagFilter.Size = new System.Drawing.Size(1109, 658);
            this.tabPage_TagFilter.TabIndex = 3;
            this.tabPage_TagFilter.Tag = "TagFilter";
            this.tabPage_TagFilter.Text = "Tag filter";
            this.tabPage_TagFilter.UseVisualStyleBackColor = true;
            // 
            // button_TagFilter_Refresh
            // 
            this.button_TagFilter_Refresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_TagFilter_Refresh.Location = new System.Drawing.Point(965, 130);
            this.button_TagFilter_Refresh.Margin = new System.Windows.Forms.Padding(4);
            this.button_TagFilter_Refresh.Name = "button_TagFilter_Refresh";
            this.button_TagFilter_Refresh.Size = new System.Drawing.Size(119, 30);
            this.button_TagFilter_Refresh.TabIndex = 8;
            this.button_TagFilter_Refresh.Tag = "";
            this.button_TagFilter_Refresh.Text = "Update";
            this.button_TagFilter_Refresh.UseVisualStyleBackColor = true;
            this.button_TagFilter_Refresh.Click += new System.EventHandler(this.button_TagFilter_Refresh_Click);
            // 
            // button_TagFilter_Remove
            // 
            this.button_TagFilter_Remove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_TagFilter_Remove.Location = new System.Drawing.Point(965, 94);
            this.button_TagFilter_Remove.Margin = new System.Windows.Forms.Padding(4);
            this.button_TagFilter_Remove.Name = "button_TagFilter_Remove";
            this.button_TagFilter_Remove.Size = new System.Drawing.Size(119, 30);
            this.button_TagFilter_Remove.TabIndex = 3;
            this.button_TagFilter_Remove.Tag = "";
            this.button_TagFilter_Remove.Text = "Remove";
            this.button_TagFilter_Remove.UseVisualStyleBackColor = true;
            this.button_TagFilter_Remove.Click += new System.EventHandler(this.button_TagFilter_Remove_Click);
            // 
            // button_TagFilter_Add
            // 
            this.button_TagFilter_Add.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_TagFilter_Add.Location = new System.Drawing.Point(965, 57);
            this.button_TagFilter_Add.Margin = new System.Windows.Forms.Padding(4);
            this.button_TagFilter_Add.Name = "button_TagFilter_Add";
            this.button_TagFilter_Add.Size = new System.Drawing.Size(119, 30);
            this.button_TagFilter_Add.TabIndex = 2;
            this.button_TagFilter_Add.Tag = "";
            this.button_TagFilter_Add.Text = "Add";
            this.button_TagFilter_Add.UseVisualStyleBackColor = true;
            this.button_TagFilter_Add.Click += new System.EventHandler(this.button_TagFilter_Add_Click);
            // 
            // groupBox_Tag
            // 
            this.groupBox_Tag.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox_Tag.Controls.Add(this.listView_TagFilter);
            this.groupBox_Tag.Location = new System.Drawing.Point(11, 10);
            this.groupBox_Tag.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox_Tag.Name = "groupBox_Tag";
            this.groupBox_Tag.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox_Tag.Size = new System.Drawing.Size(924, 638);
            this.groupBox_Tag.TabIndex = 0;
            this.groupBox_Tag.TabStop = false;
            this.groupBox_Tag.Text = "&Tag filter";
            // 
            // listView_TagFilter
            // 
            this.listView_TagFilter.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader_TagFilter_Description,
            this.columnHeader_TagFilter_Tag,
            this.columnHeader_TagFilter_DB1,
            this.columnHeader_TagFilter_DB2,
            this.columnHeader_TagFilter_DB3,
            this.columnHeader_TagFilter_DB4});
            this.listView_TagFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView_TagFilter.FullRowSelect = true;
            this.listView_TagFilter.GridLines = true;
            this.listView_TagFilter.Location = new System.Drawing.Point(4, 19);
            this.listView_TagFilter.Margin = new System.Windows.Forms.Padding(4);
            this.listView_TagFilter.MultiSelect = false;
            this.listView_TagFilter.Name = "listView_TagFilter";
            this.listView_TagFilter.Size = new System.Drawing.Size(916, 615);
            this.listView_TagFilter.SmallImageList = this.imageList_Stuff;
            this.listView_TagFilter.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listView_TagFilter.TabIndex = 0;
            this.listView_TagFilter.Tag = "TagFilter";
            this.listView_TagFilter.UseCompatibleStateImageBehavior = false;
            this.listView_TagFilter.View = System.Windows.Forms.View.Details;
            this.listView_TagFilter.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listView_MouseClick);
            this.listView_TagFilter.DoubleClick += new System.EventHandler(this.listView_DoubleClick);
            // 
            // columnHeader_TagFilter_Description
            // 
            this.columnHeader_TagFilter_Description.Tag = "Description";
            this.columnHeader_TagFilter_Description.Text = "Description";
            this.columnHeader_TagFilter_Description.Width = 200;
            // 
            // columnHeader_TagFilter_Tag
            // 
            this.columnHeader_TagFilter_Tag.Tag = "Tag";
            this.columnHeader_TagFilter_Tag.Text = "Tagfilter (T0)";
            this.columnHeader_TagFilter_Tag.Width = 200;
            // 
            // columnHeader_TagFilter_DB1
            // 
            this.columnHeader_TagFilter_DB1.Tag = "DB1";
            this.columnHeader_TagFilter_DB1.Text = "DB1";
            this.columnHeader_TagFilter_DB1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader_TagFilter_DB1.Width = 70;
            // 
            // columnHeader_TagFilter_DB2
            // 
            this.columnHeader_TagFilter_DB2.Tag = "DB2";
            this.columnHeader_TagFilter_DB2.Text = "DB2";
            this.columnHeader_TagFilter_DB2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader_TagFilter_DB2.Width = 70;
            // 
            // columnHeader_TagFilter_DB3
            // 
            this.columnHeader_TagFilter_DB3.Tag = "DB3";
            this.columnHeader_TagFilter_DB3.Text = "DB3";
            this.columnHeader_TagFilter_DB3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader_TagFilter_DB3.Width = 70;
            // 
            // columnHeader_TagFilter_DB4
            // 
            this.columnHeader_TagFilter_DB4.Tag = "DB4";
            this.columnHeader_TagFilter_DB4.Text = "DB4";
            this.columnHeader_TagFilter_DB4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader_TagFilter_DB4.Width = 70;
            // 
            // imageList_Stuff
            // 
            this.imageList_Stuff.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_Stuff.ImageStream")));
            this.imageList_Stuff.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_Stuff.Images.SetKeyName(0, "Unchecked.bmp");
            this.imageList_Stuff.Images.SetKeyName(1, "Checked.bmp");
            // 
            // tabPage_IPFilter
            // 
            this.tabPage_IPFilter.Controls.Add(this.button_IPFilter_Refresh);
            this.tabPage_IPFilter.Controls.Add(this.button_IPFilter_Remove);
            this.tabPage_IPFilter.Controls.Add(this.button_IPFilter_Add);
            this.tabPage_IPFilter.Controls.Add(this.groupBox_IP);
            this.tabPage_IPFilter.Location = new System.Drawing.Point(4, 25);
            this.tabPage_IPFilter.Margin = new System.Windows.Forms.Padding(4);
            this.tabPage_IPFilter.Name = "tabPage_IPFilter";
            this.tabPage_IPFilter.Padding = new System.Windows.Forms.Padding(4);
            this.tabPage_IPFilter.Size = new System.Drawing.Size(1109, 658);
            this.tabPage_IPFilter.TabIndex = 4;
            this.tabPage_IPFilter.Tag = "IPFilter";
            this.tabPage_IPFilter.Text = "IP filter";
            this.tabPage_IPFilter.UseVisualStyleBackColor = true;
            // 
            // button_IPFilter_Refresh
            // 
            this.button_IPFilter_Refresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_IPFilter_Refresh.Location = new System.Drawing.Point(965, 130);
            this.button_IPFilter_Refresh.Margin = new System.Windows.Forms.Padding(4);
            this.button_IPFilter_Refresh.Name = "button_IPFilter_Refresh";
            this.button_IPFilter_Refresh.Size = new System.Drawing.Size(119, 30);
            this.button_IPFilter_Refresh.TabIndex = 7;
            this.button_IPFilter_Refresh.Tag = "";
            this.button_IPFilter_Refresh.Text = "Update";
            this.button_IPFilter_Refresh.UseVisualStyleBackColor = true;
            this.button_IPFilter_Refresh.Click += new System.EventHandler(this.button_IPFilter_Refresh_Click);
            // 
            // button_IPFilter_Remove
            // 
            this.button_IPFilter_Remove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_IPFilter_Remove.Location = new System.Drawing.Point(965, 94);
            this.button_IPFilter_Remove.Margin = new System.Windows.Forms.Padding(4);
            this.button_IPFilter_Remove.Name = "button_IPFilter_Remove";
            this.button_IPFilter_Remove.Size = new System.Drawing.Size(119, 30);
            this.button_IPFilter_Remove.TabIndex = 6;
            this.button_IPFilter_Remove.Tag = "";
            this.button_IPFilter_Remove.Text = "Remove";
            this.button_IPFilter_Remove.UseVisualStyleBackColor = true;
            this.button_IPFilter_Remove.Click += new System.EventHandler(this.button_IPFilter_Remove_Click);
            // 
            // button_IPFilter_Add
            // 
            this.button_IPFilter_Add.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_IPFilter_Add.Location = new System.Drawing.Point(965, 57);
            this.button_IPFilter_Add.Margin = new System.Windows.Forms.Padding(4);
            this.button_IPFilter_Add.Name = "button_IPFilter_Add";
            this.button_IPFilter_Add.Size = new System.Drawing.Size(119, 30);
            this.button_IPFilter_Add.TabIndex = 5;
            this.button_IPFilter_Add.Tag = "";
            this.button_IPFilter_Add.Text = "Add";
            this.button_IPFilter_Add.UseVisualStyleBackColor = true;
            this.button_IPFilter_Add.Click += new System.EventHandler(this.button_IPFilter_Add_Click);
            // 
            // groupBox_IP
            // 
            this.groupBox_IP.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox_IP.Controls.Add(this.listView_IPFilter);
            this.groupBox_IP.Location = new System.Drawing.Point(11, 10);
            this.groupBox_IP.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox_IP.Name = "groupBox_IP";
            this.groupBox_IP.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox_IP.Size = new System.Drawing.Size(924, 638);
            this.groupBox_IP.TabIndex = 4;
            this.groupBox_IP.TabStop = false;
            this.groupBox_IP.Text = "&IP filter";
            // 
            // listView_IPFilter
            // 
            this.listView_IPFilter.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader_IPFilter_Description,
            this.columnHeader_IPFilter_IPAddress,
            this.columnHeader_IPFilter_DB1,
            this.columnHeader_IPFilter_DB2,
            this.columnHeader_IPFilter_DB3,
            this.columnHeader_IPFilter_DB4});
            this.listView_IPFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView_IPFilter.FullRowSelect = true;
            this.listView_IPFilter.GridLines = true;
            this.listView_IPFilter.Location = new System.Drawing.Point(4, 19);
            this.listView_IPFilter.Margin = new System.Windows.Forms.Padding(4);
            this.listView_IPFilter.MultiSelect = false;
            this.listView_IPFilter.Name = "listView_IPFilter";
            this.listView_IPFilter.Size = new System.Drawing.Size(916, 615);
            this.listView_IPFilter.SmallImageList = this.imageList_Stuff;
            this.listView_IPFilter.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listView_IPFilter.TabIndex = 0;
            this.listView_IPFilter.Tag = "IPFilter";
            this.listView_IPFilter.UseCompatibleStateImageBehavior = false;
            this.listView_IPFilter.View = System.Windows.Forms.View.Details;
            this.listView_IPFilter.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listView_MouseClick);
            this.listView_IPFilter.DoubleClick += new System.EventHandler(this.listView_DoubleClick);
            // 
            // columnHeader_IPFilter_Description
            // 
            this.columnHeader_IPFilter_Description.Tag = "Description";
            this.columnHeader_IPFilter_Description.Text = "Description";
            this.columnHeader_IPFilter_Description.Width = 200;
            // 
            // columnHeader_IPFilter_IPAddress
            // 
            this.columnHeader_IPFilter_IPAddress.Tag = "IPAddress";
            this.columnHeader_IPFilter_IPAddress.Text = "IP address filter";
            this.columnHeader_IPFilter_IPAddress.Width = 200;
            // 
            // columnHeader_IPFilter_DB1
            // 
            this.columnHeader_IPFilter_DB1.Tag = "DB1";
            this.columnHeader_IPFilter_DB1.Text = "DB1";
            this.columnHeader_IPFilter_DB1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader_IPFilter_DB1.Width = 70;
            // 
            // columnHeader_IPFilter_DB2
            // 
            this.columnHeader_IPFilter_DB2.Tag = "DB2";
            this.columnHeader_IPFilter_DB2.Text = "DB2";
            this.columnHeader_IPFilter_DB2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader_IPFilter_DB2.Width = 70;
            // 
            // columnHeader_IPFilter_DB3
            // 
            this.columnHeader_IPFilter_DB3.Tag = "DB3";
            this.columnHeader_IPFilter_DB3.Text = "DB3";
            this.columnHeader_IPFilter_DB3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader_IPFilter_DB3.Width = 70;
            // 
            // columnHeader_IPFilter_DB4
            // 
            this.columnHeader_IPFilter_DB4.Tag = "DB4";
            this.columnHeader_IPFilter_DB4.Text = "DB4";
            this.columnHeader_IPFilter_DB4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader_IPFilter_DB4.Width = 70;
            // 
            // tabPage_Conversion
            // 
            this.tabPage_Conversion.Controls.Add(this.button_Conversion_Refresh);
            this.tabPage_Conversion.Controls.Add(this.button_Conversion_Remove);
            this.tabPage_Conversion.Controls.Add(this.button_Conversion_Add);
            this.tabPage_Conversion.Controls.Add(this.groupBox_Conversion);
            this.tabPage_Conversion.Location = new System.Drawing.Point(4, 25);
            this.tabPage_Conversion.Margin = new System.Windows.Forms.Padding(4);
            this.tabPage_Conversion.Name = "tabPage_Conversion";
            this.tabPage_Conversion.Padding = new System.Windows.Forms.Padding(4);
            this.tabPage_Conversion.Size = new System.Drawing.Size(1109, 658);
            this.tabPage_Conversion.TabIndex = 5;
            this.tabPage_Conversion.Tag = "Conversion";
            this.tabPage_Conversion.Text = "Code table";
            this.tabPage_Conversion.UseVisualStyleBackColor = true;
            // 
            // button_Conversion_Refresh
            // 
            this.button_Conversion_Refresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Conversion_Refresh.Location = new System.Drawing.Point(965, 130);
            this.button_Conversion_Refresh.Margin = new System.Windows.Forms.Padding(4);
            this.button_Conversion_Refresh.Name = "button_Conversion_Refresh";
            this.button_Conversion_Refresh.Size = new System.Drawing.Size(119, 30);
            this.button_Conversion_Refresh.TabIndex = 10;
            this.button_Conversion_Refresh.Tag = "";
            this.button_Conversion_Refresh.Text = "Update";
            this.button_Conversion_Refresh.UseVisualStyleBackColor = true;
            this.button_Conversion_Refresh.Click += new System.EventHandler(this.button_Conversion_Refresh_Click);
            // 
            // button_Conversion_Remove
            // 
            this.button_Conversion_Remove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Conversion_Remove.Location = new System.Drawing.Point(965, 94);
            this.button_Conversion_Remove.Margin = new System.Windows.Forms.Padding(4);
            this.button_Conversion_Remove.Name = "button_Conversion_Remove";
            this.button_Conversion_Remove.Size = new System.Drawing.Size(119, 30);
            this.button_Conversion_Remove.TabIndex = 9;
            this.button_Conversion_Remove.Tag = "";
            this.button_Conversion_Remove.Text = "Remove";
            this.button_Conversion_Remove.UseVisualStyleBackColor = true;
            this.button_Conversion_Remove.Click += new System.EventHandler(this.button_Conversion_Remove_Click);
            // 
            // button_Conversion_Add
            // 
            this.button_Conversion_Add.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Conversion_Add.Location = new System.Drawing.Point(965, 57);
            this.button_Conversion_Add.Margin = new System.Windows.Forms.Padding(4);
            this.button_Conversion_Add.Name = "button_Conversion_Add";
            this.button_Conversion_Add.Size = new System.Drawing.Size(119, 30);
            this.button_Conversion_Add.TabIndex = 8;
            this.button_Conversion_Add.Tag = "";
            this.button_Conversion_Add.Text = "Add";
            this.button_Conversion_Add.UseVisualStyleBackColor = true;
            this.button_Conversion_Add.Click += new System.EventHandler(this.button_Conversion_Add_Click);
            // 
            // groupBox_Conversion
            // 
            this.groupBox_Conversion.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox_Conversion.Controls.Add(this.listView_Conversion);
            this.groupBox_Conversion.Location = new System.Drawing.Point(11, 10);
            this.groupBox_Conversion.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox_Conversion.Name = "groupBox_Conversion";
            this.groupBox_Conversion.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox_Conversion.Size = new System.Drawing.Size(924, 638);
            this.groupBox_Conversion.TabIndex = 5;
            this.groupBox_Conversion.TabStop = false;
            this.groupBox_Conversion.Text = "&Code table";
            // 
            // listView_Conversion
            // 
            this.listView_Conversion.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader_Conversion_Description,
            this.columnHeader_Conversion_IPAddress,
            this.columnHeader_Conversion_Table});
            this.listView_Conversion.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView_Conversion.FullRowSelect = true;
            this.listView_Conversion.GridLines = true;
            this.listView_Conversion.Location = new System.Drawing.Point(4, 19);
            this.listView_Conversion.Margin = new System.Windows.Forms.Padding(4);
            this.listView_Conversion.MultiSelect = false;
            this.listView_Conversion.Name = "listView_Conversion";
            this.listView_Conversion.Size = new System.Drawing.Size(916, 615);
            this.listView_Conversion.SmallImageList = this.imageList_Stuff;
            this.listView_Conversion.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listView_Conversion.TabIndex = 0;
            this.listView_Conversion.Tag = "Conversion";
            this.listView_Conversion.UseCompatibleStateImageBehavior = false;
            this.listView_Conversion.View = System.Windows.Forms.View.Details;
            this.listView_Conversion.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listView_MouseClick);
            this.listView_Conversion.DoubleClick += new System.EventHandler(this.listView_DoubleClick);
            // 
            // columnHeader_Conversion_Description
            // 
            this.columnHeader_Conversion_Description.Tag = "Description";
            this.columnHeader_Conversion_Description.Text = "Description";
            this.columnHeader_Conversion_Description.Width = 200;
            // 
            // columnHeader_Conversion_IPAddress
            // 
            this.columnHeader_Conversion_IPAddress.Tag = "IPAddress";
            this.columnHeader_Conversion_IPAddress.Text = "IP address filter";
            this.columnHeader_Conversion_IPAddress.Width = 200;
            // 
            // columnHeader_Conversion_Table
            // 
            this.columnHeader_Conversion_Table.Tag = "Table";
            this.columnHeader_Conversion_Table.Text = "Table";
            this.columnHeader_Conversion_Table.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader_Conversion_Table.Width = 106;
            // 
            // testToolStripMenuItem
            // 
            this.testToolStripMenuItem.Name = "testToolStripMenuItem";
            this.testToolStripMenuItem.Size = new System.Drawing.Size(104, 22);
            this.testToolStripMenuItem.Text = "test";
            // 
            // menuStrip_Main
            // 
            this.menuStrip_Main.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_File});
            this.menuStrip_Main.Location = new System.Drawing.Point(0, 0);
            this.menuStrip_Main.Name = "menuStrip_Main";
            this.menuStrip_Main.Padding = new System.Windows.Forms.Padding(8, 2, 0, 2);
            this.menuStrip_Main.Size = new System.Drawing.Size(1117, 28);
            this.menuStrip_Main.TabIndex = 1;
            this.menuStrip_Main.Text = "menuStrip1";
            // 
            // toolStripMenuItem_File
            // 
            this.toolStripMenuItem_File.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_StartServer,
            this.toolStripMenuItem_StopServer,
            this.toolStripMenuItem3,
            this.toolStripMenuItem_ShowDebugInfo,
            this.toolStripMenuItem_SaveDebugInfo,
            this.toolStripSeparator1,
            this.ToolStripMenuItem_Exit});
            this.toolStripMenuItem_File.Name = "toolStripMenuItem_File";
            this.toolStripMenuItem_File.Size = new System.Drawing.Size(44, 24);
            this.toolStripMenuItem_File.Text = "File";
            this.toolStripMenuItem_File.DropDownOpened += new System.EventHandler(this.toolStripMenuItem_File_DropDownOpened);
            // 
            // toolStripMenuItem_StartServer
            // 
            this.toolStripMenuItem_StartServer.Name = "toolStripMenuItem_StartServer";
            this.toolStripMenuItem_StartServer.Size = new System.Drawing.Size(321, 24);
            this.toolStripMenuItem_StartServer.Text = "Start Nim2SQL";
            this.toolStripMenuItem_StartServer.Click += new System.EventHandler(this.toolStripMenuItem_StartServer_Click);
            // 
            // toolStripMenuItem_StopServer
            // 
            this.toolStripMenuItem_StopServer.Name = "toolStripMenuItem_StopServer";
            this.toolStripMenuItem_StopServer.Size = new System.Drawing.Size(321, 24);
            this.toolStripMenuItem_StopServer.Text = "Stop Nim2SQL";
            this.toolStripMenuItem_StopServer.Click += new System.EventHandler(this.toolStripMenuItem_StopServer_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(318, 6);
            // 
            // toolStripMenuItem_ShowDebugInfo
            // 
            this.toolStripMenuItem_ShowDebugInfo.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_ShowDebugInfos});
            this.toolStripMenuItem_ShowDebugInfo.Enabled = false;
            this.toolStripMenuItem_ShowDebugInfo.Name = "toolStripMenuItem_ShowDebugInfo";
            this.toolStripMenuItem_ShowDebugInfo.Size = new System.Drawing.Size(321, 24);
            this.toolStripMenuItem_ShowDebugInfo.Text = "Show debuginformation";
            // 
            // toolStripMenuItem_ShowDebugInfos
            // 
            this.toolStripMenuItem_ShowDebugInfos.CheckOnClick = true;
            this.toolStripMenuItem_ShowDebugInfos.Name = "toolStripMenuItem_ShowDebugInfos";
            this.toolStripMenuItem_ShowDebugInfos.Size = new System.Drawing.Size(81, 24);
            this.toolStripMenuItem_ShowDebugInfos.Text = ".";
            // 
            // toolStripMenuItem_SaveDebugInfo
            // 
            this.toolStripMenuItem_SaveDebugInfo.Name = "toolStripMenuItem_SaveDebugInfo";
            this.toolStripMenuItem_SaveDebugInfo.Size = new System.Drawing.Size(321, 24);
            this.toolStripMenuItem_SaveDebugInfo.Text = "Save debuginformation to Debug.txt";
            this.toolStripMenuItem_SaveDebugInfo.Click += new System.EventHandler(this.toolStripMenuItem_SaveDebugInfo_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(318, 6);
            // 
            // ToolStripMenuItem_Exit
            // 
            this.ToolStripMenuItem_Exit.Name = "ToolStripMenuItem_Exit";
            this.ToolStripMenuItem_Exit.Size = new System.Drawing.Size(321, 24);
            this.ToolStripMenuItem_Exit.Text = "Exit";
            this.ToolStripMenuItem_Exit.Click += new System.EventHandler(this.ToolStripMenuItem_Exit_Click);
            // 
            // timer_System
            // 
            this.timer_System.Tick += new System.EventHandler(this.timer_System_Tick);
            // 
            // Nim2SQLSetup_Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1117, 724);
            this.Controls.Add(this.menuStrip_Main);
            this.Controls.Add(this.tabControl_Main);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "Nim2SQLSetup_Main";
            this.Text = "Nim2SQL Setup - © EvreBex 2011-2017";
            this.Load += new System.EventHandler(this.Nim2SQLSetup_Main_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Nim2SQLSetup_Main_FormClosing);
            this.tabControl_Main.ResumeLayout(false);
            this.tabPage_AlarmLog.ResumeLayout(false);
            this.tabPage_SysLog.ResumeLayout(false);
            this.tabPage_Debug.ResumeLayout(false);
            this.tabPage_TestAlarm.ResumeLayout(false);
            this.tabPage_TestAlarm.PerformLayout();
            this.groupBox_TestAlarm.ResumeLayout(false);
            this.tabPage_TagFilter.ResumeLayout(false);
            this.groupBox_Tag.ResumeLayout(false);
            this.tabPage_IPFilter.ResumeLayout(false);
            this.groupBox_IP.ResumeLayout(false);
            this.tabPage_Conversion.ResumeLayout(false);
            this.groupBox_Conversion.ResumeLayout(false);
            this.menuStrip_Main.ResumeLayout(false);
            this.menuStrip_Main.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl_Main;
        private System.Windows.Forms.TabPage tabPage_AlarmLog;
        private System.Windows.Forms.TabPage tabPage_Debug;
        private System.Windows.Forms.TabPage tabPage_SysLog;
        public System.Windows.Forms.ListView listView_SysLog;
        private System.Windows.Forms.TabPage tabPage_TestAlarm;
        private System.Windows.Forms.TabPage tabPage_TagFilter;
        private System.Windows.Forms.GroupBox groupBox_Tag;
        private System.Windows.Forms.ListView listView_TagFilter;
        private System.Windows.Forms.ColumnHeader columnHeader_TagFilter_Description;
        private System.Windows.Forms.ColumnHeader columnHeader_TagFilter_Tag;
        private System.Windows.Forms.ColumnHeader columnHeader_TagFilter_DB1;
        private System.Windows.Forms.ColumnHeader columnHeader_TagFilter_DB2;
        private System.Windows.Forms.ColumnHeader columnHeader_TagFilter_DB3;
        private System.Windows.Forms.ColumnHeader columnHeader_TagFilter_DB4;
        private System.Windows.Forms.ImageList imageList_Stuff;
        private System.Windows.Forms.Button button_TagFilter_Remove;
        private System.Windows.Forms.Button button_TagFilter_Add;
        private System.Windows.Forms.TabPage tabPage_IPFilter;
        private System.Windows.Forms.Button button_IPFilter_Remove;
        private System.Windows.Forms.Button button_IPFilter_Add;
        private System.Windows.Forms.GroupBox groupBox_IP;
        private System.Windows.Forms.ListView listView_IPFilter;
        private System.Windows.Forms.ColumnHeader columnHeader_IPFilter_Description;
        private System.Windows.Forms.ColumnHeader columnHeader_IPFilter_IPAddress;
        private System.Windows.Forms.ColumnHeader columnHeader_IPFilter_DB1;
        private System.Windows.Forms.ColumnHeader columnHeader_IPFilter_DB2;
        private System.Windows.Forms.ColumnHeader columnHeader_IPFilter_DB3;
        private System.Windows.Forms.ColumnHeader columnHeader_IPFilter_DB4;
        private System.Windows.Forms.Button button_TestAlarm_Remove;
        private System.Windows.Forms.Button button_TestAlarm_Add;
        private System.Windows.Forms.GroupBox groupBox_TestAlarm;
        private System.Windows.Forms.ListView listView_TestAlarm;
        private System.Windows.Forms.ColumnHeader columnHeader_TestAlarm_Description;
        private System.Windows.Forms.ColumnHeader columnHeader_TestAlarm_Date;
        private System.Windows.Forms.ColumnHeader columnHeader_TestAlarm_Time;
        private System.Windows.Forms.ColumnHeader columnHeader_TestAlarm_IPAddress;
        private System.Windows.Forms.ColumnHeader columnHeader_TestAlarm_T0;
        private System.Windows.Forms.ColumnHeader columnHeader_TestAlarm_T1;
        private System.Windows.Forms.ColumnHeader columnHeader_TestAlarm_T2;
        private System.Windows.Forms.ColumnHeader columnHeader_TestAlarm_T3;
        private System.Windows.Forms.ColumnHeader columnHeader_TestAlarm_T4;
        private System.Windows.Forms.ColumnHeader columnHeader_TestAlarm_T5;
        private System.Windows.Forms.ColumnHeader columnHeader_TestAlarm_T6;
        private System.Windows.Forms.ColumnHeader columnHeader_TestAlarm_T7;
        private System.Windows.Forms.ColumnHeader columnHeader_TestAlarm_T8;
        private System.Windows.Forms.ColumnHeader columnHeader_TestAlarm_T9;
        private System.Windows.Forms.ColumnHeader columnHeader_TestAlarm_T10;
        private System.Windows.Forms.ColumnHeader columnHeader_TestAlarm_T11;
        private System.Windows.Forms.ColumnHeader columnHeader_TestAlarm_T12;
        private System.Windows.Forms.ColumnHeader columnHeader_TestAlarm_T13;
        private System.Windows.Forms.ColumnHeader columnHeader_TestAlarm_T14;
        private System.Windows.Forms.ColumnHeader columnHeader_TestAlarm_T15;
        private System.Windows.Forms.Button button_TagFilter_Refresh;
        private System.Windows.Forms.Button button_IPFilter_Refresh;
        private System.Windows.Forms.Button button_TestAlarm_Refresh;
        private System.Windows.Forms.Button button_TestAlarm_Active;
        private System.Windows.Forms.Button button_TestAlarm_Acked;
        private System.Windows.Forms.Button button_TestAlarm_Inactive;
        private System.Windows.Forms.CheckBox checkBox_TestAlarm_BlockTestAlarms_DB;
        private System.Windows.Forms.ToolStripMenuItem testToolStripMenuItem;
        private System.Windows.Forms.MenuStrip menuStrip_Main;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_File;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_StartServer;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_StopServer;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Exit;
        private System.Windows.Forms.TabPage tabPage_Conversion;
        private System.Windows.Forms.GroupBox groupBox_Conversion;
        private System.Windows.Forms.ColumnHeader columnHeader_Conversion_Description;
        private System.Windows.Forms.ColumnHeader columnHeader_Conversion_IPAddress;
        private System.Windows.Forms.ColumnHeader columnHeader_Conversion_Table;
        private System.Windows.Forms.Button button_Conversion_Refresh;
        private System.Windows.Forms.Button button_Conversion_Remove;
        private System.Windows.Forms.Button button_Conversion_Add;
        private System.Windows.Forms.ListView listView_Conversion;
        public System.Windows.Forms.ListView listView_Debug;
        private System.Windows.Forms.ColumnHeader columnHeader_Debug_Date;
        private System.Windows.Forms.ColumnHeader columnHeader_Debug_Time;
        private System.Windows.Forms.ColumnHeader columnHeader_Debug_System;
        private System.Windows.Forms.ColumnHeader columnHeader_Debug_Direction;
        private System.Windows.Forms.ColumnHeader columnHeader_Debug_Data;
        private System.Windows.Forms.Timer timer_System;
        private System.Windows.Forms.ColumnHeader columnHeader_SysLog_Date;
        private System.Windows.Forms.ColumnHeader columnHeader_SysLog_Time;
        private System.Windows.Forms.ColumnHeader columnHeader_SysLog_Description;
        private System.Windows.Forms.ListView listView_AlarmLog;
        private System.Windows.Forms.ColumnHeader columnHeader_AlarmLog_Date;
        private System.Windows.Forms.ColumnHeader columnHeader_AlarmLog_Time;
        private System.Windows.Forms.ColumnHeader columnHeader_AlarmLog_Source;
        private System.Windows.Forms.ColumnHeader columnHeader_AlarmLog_T0;
        private System.Windows.Forms.ColumnHeader columnHeader_AlarmLog_T1;
        private System.Windows.Forms.ColumnHeader columnHeader_AlarmLog_T2;
        private System.Windows.Forms.ColumnHeader columnHeader_AlarmLog_T3;
        private System.Windows.Forms.ColumnHeader columnHeader_AlarmLog_T4;
        private System.Windows.Forms.ColumnHeader columnHeader_AlarmLog_T5;
        private System.Windows.Forms.ColumnHeader columnHeader_AlarmLog_T6;
        private System.Windows.Forms.ColumnHeader columnHeader_AlarmLog_T7;
        private System.Windows.Forms.ColumnHeader columnHeader_AlarmLog_T8;
        private System.Windows.Forms.ColumnHeader columnHeader_AlarmLog_T9;
        private System.Windows.Forms.ColumnHeader columnHeader_AlarmLog_T10;
        private System.Windows.Forms.ColumnHeader columnHeader_AlarmLog_T11;
        private System.Windows.Forms.ColumnHeader columnHeader_AlarmLog_T12;
        private System.Windows.Forms.ColumnHeader columnHeader_AlarmLog_T13;
        private System.Windows.Forms.ColumnHeader columnHeader_AlarmLog_T14;
        private System.Windows.Forms.ColumnHeader columnHeader_AlarmLog_T15;
        private System.Windows.Forms.ImageList imageList_Status;
        private System.Windows.Forms.ColumnHeader columnHeader_AlarmLog_Destinations;
        private System.Windows.Forms.ColumnHeader columnHeader_AlarmLog_Filter;
        private System.Windows.Forms.ColumnHeader columnHeader_AlarmLog_FakeDB;
        private System.Windows.Forms.ColumnHeader columnHeader_AlarmLog_EventId;
        private System.Windows.Forms.Button button_TestAlarm_SetTime;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_ShowDebugInfo;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_ShowDebugInfos;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_SaveDebugInfo;
        private System.Windows.Forms.ColumnHeader columnHeader_Debug_SourceOrDestination;
    }
}
