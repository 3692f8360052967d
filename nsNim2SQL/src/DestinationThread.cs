/*
 * Moves queued alarm events from one destination's spool folder into a database. RunThread waits
 * up to ten seconds, or less if the shared Nim2SQL.EventCounter changes. It then reads the sorted
 * *.spl files, restores each one into an AlarmEvent and hands it to SendToDestination, which calls
 * SendToDestinationDB for the four database destinations. SendToDestinationDB reads the
 * destination's ini section on every call, picks a command pair by alarm state, fills it through
 * FormatCommand and runs it on a new SQL Server, MySQL or ODBC connection. Shutdown clears
 * ThreadShouldRun from another thread and waits for RunThread to clear ThreadIsRunning.
 */
using System;
using System.IO;
using System.Threading;

namespace nsNim2SQL
{
	/// <summary>
	/// Drains one destination's spool folder into its configured database, one thread per
	/// destination (DB1 to DB4); outcomes of each send decide whether a spool file is deleted or
	/// kept for retry.
	/// </summary>
	public class DestinationThread
	{
		/// <summary>
		/// Longest wait in milliseconds between passes over the spool folder; RunThread counts it
		/// off in 100 ms sleeps, so 10000 gives at most 100 sleeps.
		/// </summary>
		private const int CleanupInterval = 10000;
		/// <summary>
		/// Result codes returned by SendToDestination and SendToDestinationDB; only
		/// Send_DestinationHasFailed keeps the file and ends the current pass.
		/// </summary>
		public const int Send_DestinationHasFailed = 1;
		public const int Send_SingleObjectHasFailed = 2;
		public const int Send_Succeeded = 3;

		public string SpoolPath;
		/// <summary>
		/// ThreadIsRunning is cleared only when RunThread leaves its loop, and Shutdown polls it;
		/// ThreadShouldRun is the stop request that Shutdown sets false and RunThread checks.
		/// </summary>
		public bool ThreadIsRunning;
		public bool ThreadShouldRun;
		/// <summary>
		/// Set on the first Send_DestinationHasFailed and cleared by the next file handled any
		/// other way, so the "not answering" line is logged once per outage; SendToDestinationDB
		/// also uses it with LastErrorMessage to avoid logging the same exception text again.
		/// </summary>
		public bool WeAreInError;
		/// <summary>
		/// Value of Nim2SQL.EventCounter taken after the last wait; a difference from the shared
		/// counter ends the next wait early.
		/// </summary>
		public int LastEventCounter;
		public int DestinationIndex;
		/// <summary>
		/// Event restored from the spool file currently being handled; a new instance is made for
		/// each file.
		/// </summary>
		public AlarmEvent Alarm;
		public string SectionName;
		/// <summary>
		/// Message of the last exception logged by SendToDestinationDB; starts empty so the first
		/// error is always logged.
		/// </summary>
		private string LastErrorMessage;

		public DestinationThread(int iDestinationIndex)
		{
			ThreadShouldRun = true;
			ThreadIsRunning = true;
			DestinationIndex = iDestinationIndex;
			LastErrorMessage = "";
			// The ini section is "Destination_" plus the destination name, so a destination named
			// X reads its settings from section Destination_X.
			SectionName = "Destination_" + AlarmEvent.DestinationNames[DestinationIndex];
			// Spool folder is one subfolder per destination name under the common spool path;
			// DestinationIndex must index AlarmEvent.DestinationNames or this throws.
			SpoolPath   = PrivateProfile.SpoolFilesPath() + "\\" + AlarmEvent.DestinationNames[DestinationIndex];
			// Adds the same section name that is later passed to SysLog.Debug for each executed
			// command.
			Nim2SQL.SysLog.DebugSourceOrDestinations.Add(SectionName);
		}

        public void RunThread()
        {
            while (ThreadShouldRun)
            {
                // sleep for some time, then cleans out a file if it exists
                for (int i = 0; (i < CleanupInterval) && (LastEventCounter == Nim2SQL.EventCounter) && (ThreadShouldRun); i = i + 100)
                {
                    Thread.Sleep(100);
                }
                // Taken after the wait, so any event counted while this pass runs makes the next
                // wait end at once.
                LastEventCounter = Nim2SQL.EventCounter;

                // An error here (no spool folder, a file that cannot be deleted) is logged and the
                // files are tried again on the next pass
                try
                {
                    // A missing spool folder throws here and is logged below; the loop then tries
                    // again on the next pass.
                    string[] SpoolFiles = Directory.GetFiles(SpoolPath, "*.spl");
                    // Files are sent in sorted name order.
                    Array.Sort(SpoolFiles);

                    if (SpoolFiles.GetLength(0) > 0)
                    {
                        // Once set, the pass stops after the current file, so later files are not
                        // sent ahead of one that is still queued; the next pass starts again from
                        // the first file.
                        bool DestinationIsDown = false;
                        foreach (string SpoolFile in SpoolFiles)
                        {
                            Alarm = new AlarmEvent();
                            // A file that RestoreFromDisk cannot read is neither sent nor deleted,
                            // so it is read again on every pass.
                            if (Alarm.RestoreFromDisk(SpoolFile))
                            {
                                int iSendResult = SendToDestination(Alarm);
                                switch (iSendResult)
                                {
                                    case Send_DestinationHasFailed:
                                        // The file stays on disk; only the first failure of an
                                        // outage is logged.
                                        if (!WeAreInError)
                                        {
                                            Nim2SQL.SysLog.SysLog("Could not update event id " + Alarm.EventNumber.ToString() + " (" + Alarm.sTexts[0] + "/" + Alarm.sTexts[4] + "), the destination is not answering, all events (including this) will be queued");
                                            WeAreInError = true;
                                        }
                                        DestinationIsDown = true;
                                        break;

                                    // The database answered but this event was not stored, so its
                                    // file is deleted and the event is not retried.
                                    case Send_SingleObjectHasFailed:
                                        Nim2SQL.SysLog.SysLog("Could not update event id " + Alarm.EventNumber.ToString() + " (" + Alarm.sTexts[0] + "/" + Alarm.sTexts[4] + "), however the destination seems ok so this event is thrown");
                                        File.Delete(SpoolFile);
                                        WeAreInError = false;
                                        break;

                                    case Send_Succeeded:
                                        File.Delete(SpoolFile);
                                        WeAreInError = false;
                                        break;
                                }
                            }
                            Thread.Sleep(10);
                            // Checked after every file so that a stop request or a dead
                            // destination ends the pass without reading the remaining files.
                            if (!ThreadShouldRun || DestinationIsDown)
                            {
                                break;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Nim2SQL.SysLog.SysLog("'{0}' could not handle the spool files, error: {1}", SectionName, e.Message);
                }
            }
            // Set only after the loop ends, so Shutdown does not return while a file is still
            // being handled.
            ThreadIsRunning = false;
        }

        /// <summary>
        /// Only destinations DB1 to DB4 are sent; any other index returns Send_Succeeded, so its
        /// files are deleted without being stored.
        /// </summary>
        public int SendToDestination(AlarmEvent Alarm)
        {
            int iSendResult = Send_Succeeded;

            switch (DestinationIndex)
            {
                case AlarmEvent.DestinationDB1:
                case AlarmEvent.DestinationDB2:
                case AlarmEvent.DestinationDB3:
                case AlarmEvent.DestinationDB4:
                    try
                    {
                        // SendToDestinationDB catches exceptions from its own database work
                        // itself; this catch covers what escapes it, such as failing ini reads.
                        // Such an event is logged as thrown and reported as Send_Succeeded, so
                        // RunThread deletes its file.
                        iSendResult = SendToDestinationDB(Alarm);
                    }
                    catch (Exception e)
                    {
                        Nim2SQL.SysLog.SysLog("Event id " + Alarm.EventNumber.ToString() + " (" + Alarm.sTexts[0] + "/" + Alarm.sTexts[4] + ") was thrown, an error occured (is MySQL connector missing?): " + e.Message);
                        iSendResult = Send_Succeeded;
                    }
                    break;
            }

            return iSendResult;
        }

        public int SendToDestinationDB(AlarmEvent Alarm)
        {
            // Starts as Send_DestinationHasFailed, so an exception before a branch has opened its
            // connection, such as a failed Open, keeps the file queued; after Open a branch lowers
            // it to Send_SingleObjectHasFailed.
            int iSendResult = Send_DestinationHasFailed;
            // Set by any branch that accepts the type and format pair; when none does, no
            // connection is opened and the result stays Send_DestinationHasFailed.
            bool GoodTypeExists = false;

            // Read settings for destination
            string DestinationType		= PrivateProfile.GetIniFileString(PrivateProfile.IniFileFullname(), SectionName, "DestinationType",		 "none").ToUpper();
            string ConnectionString		= PrivateProfile.GetIniFileString(PrivateProfile.IniFileFullname(), SectionName, "ConnectionString",	 "");
            string sCommandString1		= PrivateProfile.GetIniFileString(PrivateProfile.IniFileFullname(), SectionName, "CommandString1",		 "");
            string sCommandString2		= PrivateProfile.GetIniFileString(PrivateProfile.IniFileFullname(), SectionName, "CommandString2",		 "");
            string CharSet				= PrivateProfile.GetIniFileString(PrivateProfile.IniFileFullname(), SectionName, "Charset", "IBM437");
            // Each database branch below requires StorageFormat 0; any other value falls through
            // to the illegal-combination log.
            int StorageFormat			= PrivateProfile.GetIniFileInt   (PrivateProfile.IniFileFullname(), SectionName, "StorageFormat",	 0);
            string sStateCommand1 = "";
            string sStateCommand2 = "";
            // Typed as the common interface so the finally block can close whichever connection a
            // branch opened.
            System.Data.IDbConnection Connection = null;    // closed when the event has been handled

            // Make sure we have commands for the state in question
            switch (Alarm.AlarmState)
            {
                // Each state has its own pair of ini keys that fall back to CommandString1 and
                // CommandString2. A state not listed here leaves both commands empty;
                // FormatCommand then returns "" and no statement runs, yet the branch still
                // returns Send_Succeeded.
                case AlarmStates.InActive:
                    sStateCommand1 = PrivateProfile.GetIniFileString(PrivateProfile.IniFileFullname(), SectionName, "CommandStringInActive1", sCommandString1);
                    sStateCommand2 = PrivateProfile.GetIniFileString(PrivateProfile.IniFileFullname(), SectionName, "CommandStringInActive2", sCommandString2);
                    break;

                case AlarmStates.Active:
                    sStateCommand1 = PrivateProfile.GetIniFileString(PrivateProfile.IniFileFullname(), SectionName, "CommandStringActive1", sCommandString1);
                    sStateCommand2 = PrivateProfile.GetIniFileString(PrivateProfile.IniFileFullname(), SectionName, "CommandStringActive2", sCommandString2);
                    break;

                case AlarmStates.Acked:
                    sStateCommand1 = PrivateProfile.GetIniFileString(PrivateProfile.IniFileFullname(), SectionName, "CommandStringAcked1", sCommandString1);
                    sStateCommand2 = PrivateProfile.GetIniFileString(PrivateProfile.IniFileFullname(), SectionName, "CommandStringAcked2", sCommandString2);
                    break;
            }

            // Open the database and get stuff done
            try
            {
                int rowsUpdated = 0;

                // The three database branches follow the same steps: open, run command 1, and only
                // if it changed no rows run command 2. A template pair can therefore be, for
                // example, an UPDATE and then an INSERT for when no row matched.
                if (DestinationType == "SQL" && StorageFormat == 0)
                {
                    GoodTypeExists = true;
                    // open
                    System.Data.SqlClient.SqlConnection SQLConnection = new System.Data.SqlClient.SqlConnection(ConnectionString);
                    Connection = SQLConnection;
                    // Open throws when the server cannot be reached; the result is still
                    // Send_DestinationHasFailed at that point, so the file is kept.
                    SQLConnection.Open();

                    // Create a command for the database
                    System.Data.SqlClient.SqlCommand SQLCommand = new System.Data.SqlClient.SqlCommand();
                    SQLCommand.Connection = SQLConnection;

                    // From here on the connection is open, so an exception from a statement drops
                    // only this event.
                    iSendResult = Send_SingleObjectHasFailed;
                    SQLCommand.CommandText = FormatCommand(Alarm, sStateCommand1);
                    // An empty first command skips both statements.
                    if (SQLCommand.CommandText.Length > 0)
                    {
                        Nim2SQL.SysLog.Debug(SysLogAndDebug.Direction_SQL, SectionName, ConnectionString, null, 0, 0, SQLCommand.CommandText);
                        rowsUpdated = SQLCommand.ExecuteNonQuery();
                        // ExecuteNonQuery returns the affected row count; a count of zero sends
                        // the second command.
                        if (rowsUpdated > 0)
                        {
                            Nim2SQL.SysLog.SysLog("Event was stored using CommandString1 (" + rowsUpdated.ToString() + " rows) to '" + SectionName + "', id " + Alarm.EventNumber.ToString() + " (" + Alarm.sTexts[0] + "/" + Alarm.sTexts[4] + ")");
                            iSendResult = Send_Succeeded;
                        }
                        else
                        {
                            SQLCommand.CommandText = FormatCommand(Alarm, sStateCommand2);
                            Nim2SQL.SysLog.Debug(SysLogAndDebug.Direction_SQL, SectionName, ConnectionString, null, 0, 0, SQLCommand.CommandText);
                            rowsUpdated = SQLCommand.ExecuteNonQuery();
                            // Zero rows from the second command is only logged.
                            if (rowsUpdated < 1)
                            {
                                Nim2SQL.SysLog.SysLog("No rows were updated '" + SectionName + "', id " + Alarm.EventNumber.ToString() + " (" + Alarm.sTexts[0] + "/" + Alarm.sTexts[4] + ")");
                            }
                            else
                            {
                                Nim2SQL.SysLog.SysLog("Event was stored using CommandString2 (" + rowsUpdated.ToString() + " rows) to '" + SectionName + "', id " + Alarm.EventNumber.ToString() + " (" + Alarm.sTexts[0] + "/" + Alarm.sTexts[4] + ")");
                            }
                        }
                    }
                    // Reached whenever the statements ran without an exception, so zero updated
                    // rows still counts as Send_Succeeded and the file is deleted.
                    iSendResult = Send_Succeeded;
                }

                if (DestinationType == "MYSQL" && StorageFormat == 0)
                {
                    GoodTypeExists = true;
                    // open
                    MySql.Data.MySqlClient.MySqlConnection MySQLConnection = new MySql.Data.MySqlClient.MySqlConnection(ConnectionString);
                    Connection = MySQLConnection;
                    MySQLConnection.Open();

                    // Create a command for the database
                    MySql.Data.MySqlClient.MySqlCommand MySQLCommand = new MySql.Data.MySqlClient.MySqlCommand();
                    MySQLCommand.Connection = MySQLConnection;

                    iSendResult = Send_SingleObjectHasFailed;
                    // MySQL treats a backslash as an escape inside string literals, so this branch
                    // asks FormatCommand to double backslashes as well as quotes.
                    MySQLCommand.CommandText = FormatCommand(Alarm, sStateCommand1, true);
                    if (MySQLCommand.CommandText.Length > 0)
                    {
                        Nim2SQL.SysLog.Debug(SysLogAndDebug.Direction_SQL, SectionName, ConnectionString, null, 0, 0, MySQLCommand.CommandText);
                        rowsUpdated = MySQLCommand.ExecuteNonQuery();
                        if (rowsUpdated > 0)
                        {
                            Nim2SQL.SysLog.SysLog("Event was stored using med CommandString1 (" + rowsUpdated.ToString() + " rows) to '" + SectionName + "', id " + Alarm.EventNumber.ToString() + " (" + Alarm.sTexts[0] + "/" + Alarm.sTexts[4] + ")");
                        }
                        else
                        {
                            MySQLCommand.CommandText = FormatCommand(Alarm, sStateCommand2, true);
                            Nim2SQL.SysLog.Debug(SysLogAndDebug.Direction_SQL, SectionName, ConnectionString, null, 0, 0, MySQLCommand.CommandText);
                            rowsUpdated = MySQLCommand.ExecuteNonQuery();
                            if (rowsUpdated < 1)
                            {
                                Nim2SQL.SysLog.SysLog("No rows were updated '" + SectionName + "', id " + Alarm.EventNumber.ToString() + " (" + Alarm.sTexts[0] + "/" + Alarm.sTexts[4] + ")");
                            }
                            else
                            {
                                Nim2SQL.SysLog.SysLog("Event was stored using CommandString2 (" + rowsUpdated.ToString() + " rows) to '" + SectionName + "', id " + Alarm.EventNumber.ToString() + " (" + Alarm.sTexts[0] + "/" + Alarm.sTexts[4] + ")");
                            }
                        }
                    }
                    iSendResult = Send_Succeeded;
                }

                // ODBC follows the same steps as SQL Server, with only quotes doubled.
                if (DestinationType == "ODBC" && StorageFormat == 0)
                {
                    GoodTypeExists = true;
                    // open
                    System.Data.Odbc.OdbcConnection ODBCConnection = new System.Data.Odbc.OdbcConnection(ConnectionString);
                    Connection = ODBCConnection;
                    ODBCConnection.Open();

                    // Create a command for the database
                    System.Data.Odbc.OdbcCommand ODBCCommand = new System.Data.Odbc.OdbcCommand();
                    ODBCCommand.Connection = ODBCConnection;

                    iSendResult = Send_SingleObjectHasFailed;
                    ODBCCommand.CommandText = FormatCommand(Alarm, sStateCommand1);
                    if (ODBCCommand.CommandText.Length > 0)
                    {
                        Nim2SQL.SysLog.Debug(SysLogAndDebug.Direction_SQL, SectionName, ConnectionString, null, 0, 0, ODBCCommand.CommandText);
                        rowsUpdated = ODBCCommand.ExecuteNonQuery();
                        if (rowsUpdated > 0)
                        {
                            Nim2SQL.SysLog.SysLog("Event was stored using CommandString1 (" + rowsUpdated.ToString() + " rows) to '" + SectionName + "', id " + Alarm.EventNumber.ToString() + " (" + Alarm.sTexts[0] + "/" + Alarm.sTexts[4] + ")");
                        }
                        else
                        {
                            ODBCCommand.CommandText = FormatCommand(Alarm, sStateCommand2);
                            Nim2SQL.SysLog.Debug(SysLogAndDebug.Direction_SQL, SectionName, ConnectionString, null, 0, 0, ODBCCommand.CommandText);
                            rowsUpdated = ODBCCommand.ExecuteNonQuery();
                            if (rowsUpdated < 1)
                            {
                                Nim2SQL.SysLog.SysLog("No rows were updated '" + SectionName + "', id " + Alarm.EventNumber.ToString() + " (" + Alarm.sTexts[0] + "/" + Alarm.sTexts[4] + ")");
                            }
                            else
                            {
                                Nim2SQL.SysLog.SysLog("Event was stored using CommandString2 (" + rowsUpdated.ToString() + " rows) to '" + SectionName + "', id " + Alarm.EventNumber.ToString() + " (" + Alarm.sTexts[0] + "/" + Alarm.sTexts[4] + ")");
                            }
                        }
                    }
                    iSendResult = Send_Succeeded;
                }

                // NONE discards the event: it is logged and reported as Send_Succeeded, so
                // RunThread deletes the file.
                if (DestinationType == "NONE")
                {
                    Nim2SQL.SysLog.SysLog("Event id " + Alarm.EventNumber.ToString() + " (" + Alarm.sTexts[0] + "/" + Alarm.sTexts[4] + ") was not added, destination " + SectionName + " is set to 'None'");
                    iSendResult = Send_Succeeded;
                    GoodTypeExists = true;
                }

                if (!GoodTypeExists)
                {
                    Nim2SQL.SysLog.SysLog("'{0}' have some illegal format combination of database/tables '{1}'", SectionName, DestinationType);
                }
            }
            catch (Exception e)
            {
                // The exception is logged unless the destination is already in error and the
                // message matches the last one logged. The result set before the throw decides
                // whether the file is kept.
                if (!WeAreInError || LastErrorMessage != e.Message)
                {
                    Nim2SQL.SysLog.SysLog("'{0}' could not update database, error: {1}", SectionName, e.Message);
                    LastErrorMessage = e.Message;
                }
            }
            finally
            {
                // Null when no branch opened a connection, as for NONE or an unrecognised type.
                if (Connection != null)
                {
                    Connection.Close();
                }
            }

            return iSendResult;
        }

        /// <summary>
        /// Form used for SQL Server and ODBC; it doubles single quotes only.
        /// </summary>
        public string FormatCommand(AlarmEvent Alarm, string sFormat)
        {
            return FormatCommand(Alarm, sFormat, false);
        }

        private string FormatCommand(AlarmEvent Alarm, string sFormat, bool backslashEscapes)
        {
            // Templates are string.Format patterns. {0} is the state's ToString, {1} the state
            // text, {2} and {3} DateTime values that accept a format such as {2:yyyy-MM-dd}, and
            // {8} the event number. Slots 11 to 19 are always empty, and {20} to {35} are
            // sTexts[0] to [15], so sTexts needs at least 16 entries. A literal brace must be
            // written as {{ or }}, otherwise Format throws, which SendToDestinationDB catches.
            return string.Format(sFormat,
                Alarm.AlarmState.ToString(),						// 00
                EscapeSqlText(AlarmStates.Texts[Alarm.AlarmState], backslashEscapes),		// 01
                Alarm.ArrivedDateTime,					// 02
                Alarm.AlarmDateTime,						// 03
                Alarm.ArrivedDateTime.ToShortDateString(), 	// 04
                Alarm.ArrivedDateTime.ToLongTimeString(),	// 05
                Alarm.AlarmDateTime.ToShortDateString(),	// 06
                Alarm.AlarmDateTime.ToLongTimeString(), 	// 07
                Alarm.EventNumber.ToString(),					// 08
                EscapeSqlText(Alarm.sClientIP, backslashEscapes),						// 09
                EscapeSqlText(Alarm.BestMatchDescription, backslashEscapes),				// 10
                "",                                     // 11
                "",                                     // 12
                "",                                     // 13
                "",                                     // 14
                "",                                     // 15
                "",                                     // 16
                "",                                     // 17
                "",                                     // 18
                "",                                     // 19
                EscapeSqlText(Alarm.sTexts[0], backslashEscapes),						// 20
                EscapeSqlText(Alarm.sTexts[1], backslashEscapes),						// 21
                EscapeSqlText(Alarm.sTexts[2], backslashEscapes),						// 22
                EscapeSqlText(Alarm.sTexts[3], backslashEscapes),						// 23
                EscapeSqlText(Alarm.sTexts[4], backslashEscapes),						// 24
                EscapeSqlText(Alarm.sTexts[5], backslashEscapes),						// 25
                EscapeSqlText(Alarm.sTexts[6], backslashEscapes),						// 26
                EscapeSqlText(Alarm.sTexts[7], backslashEscapes),						// 27
                EscapeSqlText(Alarm.sTexts[8], backslashEscapes),						// 28
                EscapeSqlText(Alarm.sTexts[9], backslashEscapes),						// 29
                EscapeSqlText(Alarm.sTexts[10], backslashEscapes),					// 30
                EscapeSqlText(Alarm.sTexts[11], backslashEscapes),					// 31
                EscapeSqlText(Alarm.sTexts[12], backslashEscapes),					// 32
                EscapeSqlText(Alarm.sTexts[13], backslashEscapes),					// 33
                EscapeSqlText(Alarm.sTexts[14], backslashEscapes),					// 34
                EscapeSqlText(Alarm.sTexts[15], backslashEscapes));					// 35
        }

        // doubles single quotes (and backslashes, for servers that treat them as escapes)
        // so text values cannot break out of quoted SQL literals
        private static object EscapeSqlText(object value, bool backslashEscapes)
        {
            // Values that are not strings, null included, are returned unchanged; string.Format
            // writes null as an empty string.
            string text = value as string;
            if (text == null)
            {
                return value;
            }
            if (backslashEscapes)
            {
                // Example: the text a\'b becomes a\\''b with backslash escaping and a\''b without
                // it.
                text = text.Replace("\\", "\\\\");
            }
            return text.Replace("'", "''");
        }


        /// <summary>
        /// RunThread must be running or must have finished, because ThreadIsRunning is set true in
        /// the constructor and only RunThread clears it. The wait lasts up to one 100 ms sleep plus
        /// the file being sent.
        /// </summary>
        public void Shutdown()
        {
            ThreadShouldRun = false;
            while (ThreadIsRunning)
            {
                Thread.Sleep(100);
            }
        }
    }
}
