/*
 * Keeps the program's system log, debug trace and alarm log. Each entry goes to a daily file where
 * applicable and to an in-memory list capped at a configured length. It is also sent to every
 * socket in Nim2SQL.Nim2SQLSetupConnection.ServerSockets as a tab-separated record tagged
 * SYSLOG_ADD, DEBUG_ADD or ALARMLOG_ADD. Limits and the retention period are read from the General
 * section of the main INI file when an instance is built. Every broadcast in these methods locks
 * this object first and the setup connection second, and CyclicCleanup removes dated log files
 * past retention once per calendar day.
 */
using System;
using System.Text;
using System.IO;
using System.IO.Ports;
using System.Collections.Generic;
using System.Windows.Forms;

namespace nsNim2SQL
{
    public class SysLogAndDebug
    {
        /// <summary>
        /// Direction codes for Debug: the two codes ending in 2TcpClient/2TcpServer print '-&gt;',
        /// the two ending in 2Nim2SQL print '&lt;-', and the rest print their database label.
        /// </summary>
        public const int Direction_Nim2SQL2TcpClient = 0;
        public const int Direction_TcpClient2Nim2SQL = 1;
        public const int Direction_Nim2SQL2TcpServer = 2;
        public const int Direction_TcpServer2Nim2SQL = 3;
        public const int Direction_SQL = 4;
        public const int Direction_MySQL = 5;
        public const int Direction_ODBC = 6;

        public string sSysLogFilePath;
        public string sAlarmLogFilePath;

        /// <summary>
        /// These field initializers read the INI file each time an instance is created, before the
        /// constructor body runs; a missing key falls back to the given default.
        /// </summary>
        public int MaxDebugLines = PrivateProfile.GetIniFileInt(PrivateProfile.IniFileFullname(PrivateProfile.INIFILE_DEFAULT),
                                                    "General", "MaxDebugLines", 500);
        public int MaxSysLogLines = PrivateProfile.GetIniFileInt(PrivateProfile.IniFileFullname(PrivateProfile.INIFILE_DEFAULT),
                                                    "General", "MaxSysLogLines", 500);
        public int MaxAlarmLogLines = PrivateProfile.GetIniFileInt(PrivateProfile.IniFileFullname(PrivateProfile.INIFILE_DEFAULT),
                                                    "General", "MaxAlarmLogLines", 200);
        /// <summary>
        /// Starts at 0, which never equals a day of month, so the first CyclicCleanup call always
        /// runs the cleanup.
        /// </summary>
        public int LastCleanupDay;
        public int DaysToKeepLogFiles = PrivateProfile.GetIniFileInt(PrivateProfile.IniFileFullname(PrivateProfile.INIFILE_DEFAULT),
                                                    "General", "DaysToKeepLogFiles", 365);

        /// <summary>
        /// Rolling lists of formatted records, oldest first; each add trims from the front down to
        /// the matching Max*Lines limit.
        /// </summary>
        public List<string> sDebugLines = new List<string>();
        public List<string> sSysLogLines = new List<string>();
        public List<string> sAlarmLogLines = new List<string>();
        public List<string> DebugSourceOrDestinations = new List<string>();

        public SysLogAndDebug()
        {
            sSysLogFilePath = PrivateProfile.SysLogFilesPath();
            sAlarmLogFilePath = PrivateProfile.AlarmLogFilesPath();
        }
        public void CyclicCleanup(int iElapsedMillisecs)
        {
            // Only do cleanup once per day...
            if (LastCleanupDay != DateTime.Now.Day)
            {
                // Only the day of month is stored, so cleanup runs on the first call after the day
                // changes.
                DeleteLogFiles(sSysLogFilePath, @"SysLog_????????.Log");
                DeleteLogFiles(sAlarmLogFilePath, @"AlarmLog_????????.Log");
                LastCleanupDay = DateTime.Now.Day ;
            }
        }
        public void DeleteLogFiles(string LogFilePath, string LogFileName)
        {
            // en-US culture fixes date parsing independently of the machine's regional settings.
            System.IFormatProvider culture = new System.Globalization.CultureInfo("en-US");
            DateTime d;
            string s;

            String[] filePaths = Directory.GetFiles(LogFilePath, LogFileName);
            foreach (string filePath in filePaths)
            {
                // Takes the eight characters before the four-character '.Log' extension, where the
                // daily files carry their yyyyMMdd date.
                s = filePath.Substring(filePath.Length - 12, 8);
                try
                {
                    // A name that does not parse is skipped by the empty catch, as is a failed
                    // delete. A file is removed once its date at midnight plus DaysToKeepLogFiles
                    // days lies in the past; with 365, a file dated day D goes at the first
                    // cleanup on or after day D+365.
                    d = DateTime.ParseExact(s, "yyyyMMdd", culture);
                    if (d.AddDays(DaysToKeepLogFiles).CompareTo(DateTime.Now) < 0)
                    {
                        File.Delete(filePath);
                    }
                } catch
                {}
            }
        }
        public void SysLog(string sFormat, params object[] pArg)
        {
            // The file line carries only the time; the file name carries the date.
            string s = string.Format("{0:HH:mm:ss}", DateTime.Now) + " " + string.Format(sFormat, pArg);
            string sPath = sSysLogFilePath + @"\" + "SysLog_" + string.Format("{0:yyyyMMdd}", DateTime.Now) + ".Log";
            // Serializes console output, file appends and list updates so concurrent callers do
            // not interleave.
            lock (this)
            {
                System.Console.WriteLine(string.Format("{0:yyyy-MM-dd}", DateTime.Now) + " " + s);
                try
                {
                    // The daily file is opened and closed for each line; a failure to open or
                    // write it is ignored.
                    StreamWriter w = File.AppendText(sPath);
                    // An empty format writes a separator rule to the file instead of a
                    // time-stamped line; the list and sockets still get a record with an empty
                    // message.
                    if (sFormat.Length == 0)
                        w.WriteLine("------------------------------------------------------------------------------------------------------------------------");
                    else
                        w.WriteLine(s);
                    w.Close();
                }
                catch
                { }
                // Record layout: tag, date, time and message, tab-separated and ending in CRLF.
                s = "SYSLOG_ADD\t" +
                    string.Format("{0:yyyy-MM-dd}", DateTime.Now) + "\t" +
                    string.Format("{0:HH:mm:ss}", DateTime.Now) + "\t" +
                    string.Format(sFormat, pArg) + "\r\n";
                sSysLogLines.Add(s);
                while (sSysLogLines.Count > MaxSysLogLines)
                    sSysLogLines.RemoveAt(0);

                // Null until the setup connection exists; before that, records are only kept in
                // the list.
                if (Nim2SQL.Nim2SQLSetupConnection != null)
                {
                    lock (Nim2SQL.Nim2SQLSetupConnection)
                    {
                        foreach (TcpSocketServerThread sst in Nim2SQL.Nim2SQLSetupConnection.ServerSockets)
                        {
                            sst.SendString(s);
                        }
                    }
                }
            }
        }
        public void Debug(int iDirection, string sDescription, string sDestinationAddress, byte[] bBuffer, int iOffset, int iBufferLength, string sBuffer)
        {
            // Not so fast method to convert byte array to printable ASCII  
            string sBinaryDebug = "";
            // Bytes below 32 or above 127 appear as their decimal value in angle brackets, and the
            // others as the character decoded by Encoding.Default; e.g. bytes 65, 13, 10 give
            // 'A<13><10>'. The range from iOffset to iOffset+iBufferLength-1 must lie within
            // bBuffer.
            if ((iBufferLength > 0) && (bBuffer != null))
            {
                for (int i = iOffset; i < iOffset + iBufferLength; i++)
                {
                    if (bBuffer[i] < 32 || bBuffer[i] > 127)
                        sBinaryDebug = sBinaryDebug + "<" + bBuffer[i].ToString("D") + ">";
                    else
                        sBinaryDebug += System.Text.Encoding.Default.GetString(bBuffer, i, 1);
                }
            }
            // sBuffer text is appended after any decoded bytes, so a caller can pass bytes, text
            // or both.
            if (sBuffer != null)
                sBinaryDebug += sBuffer;

            string s = "DEBUG_ADD" + "\t" +
                        string.Format("{0:yyyy-MM-dd}", DateTime.Now) + "\t" +
                        string.Format("{0:HH:mm:ss}", DateTime.Now) + "\t" +
                        sDescription + "\t" +
                        sDestinationAddress + "\t";
            // An unlisted direction adds no column, so the payload follows the address directly.
            switch (iDirection)
            {
                case Direction_Nim2SQL2TcpClient:
                case Direction_Nim2SQL2TcpServer:
                    s = s + "->\t";
                    break;
                case Direction_TcpClient2Nim2SQL:
                case Direction_TcpServer2Nim2SQL:
                    s = s + "<-\t";
                    break;
                case Direction_SQL:
                    s = s + "SQL\t";
                    break;
                case Direction_MySQL:
                    s = s + "MySQL\t";
                    break;
                case Direction_ODBC:
                    s = s + "ODBC\t";
                    break;
            }
            s = s + sBinaryDebug + "\r\n";

            lock (this)
            {
                sDebugLines.Add(s);
                while (sDebugLines.Count > MaxDebugLines)
                    sDebugLines.RemoveAt(0);

                if (Nim2SQL.Nim2SQLSetupConnection != null)
                {
                    lock (Nim2SQL.Nim2SQLSetupConnection)
                    {
                        foreach (TcpSocketServerThread sst in Nim2SQL.Nim2SQLSetupConnection.ServerSockets)
                        {
                            sst.SendString(s);
                        }
                    }
                }
            }
        }
        public void AddAlarmEvent(AlarmEvent Alarm)
        {
            // Columns: state, alarm date, alarm time, client IP, best matching description,
            // destinations, 'Yes' when DontRouteEventToDB is set or '-' otherwise, event number,
            // then each text.
            string s = Alarm.AlarmState.ToString() + "\t" +
                        string.Format("{0:yyyy-MM-dd}", Alarm.AlarmDateTime) + "\t" +
                        string.Format("{0:HH:mm:ss}", Alarm.AlarmDateTime) + "\t" +
                        Alarm.sClientIP + "\t" +
                        Alarm.BestMatchDescription + "\t" +
                        Alarm.DestinationsAsText + "\t" +
                        (Alarm.DontRouteEventToDB ? "Yes" : "-") + "\t" +
                        Alarm.EventNumber;
            for (int i = 0; i < Alarm.sTexts.GetLength(0); i++)
            {
                s = s + "\t";
                s += Alarm.sTexts[i];
            }
            // The file is chosen by today's date, not the alarm's, so an alarm stamped on an
            // earlier day is written to today's file.
            string sPath = sAlarmLogFilePath + @"\" + "AlarmLog_" + string.Format("{0:yyyyMMdd}", DateTime.Now) + ".Log";
            lock (this)
            {
                try
                {
                    StreamWriter w = File.AppendText(sPath);
                    w.WriteLine(s);
                    w.Close();
                }
                catch
                { }
            }
            // The file write and the list update take the lock separately, so another thread's
            // record can land between them.
            s = "ALARMLOG_ADD\t" + s + "\r\n";
            lock (this)
            {
                sAlarmLogLines.Add(s);
                while (sAlarmLogLines.Count > MaxAlarmLogLines)
                    sAlarmLogLines.RemoveAt(0);

                if (Nim2SQL.Nim2SQLSetupConnection != null)
                {
                    lock (Nim2SQL.Nim2SQLSetupConnection)
                    {
                        foreach (TcpSocketServerThread sst in Nim2SQL.Nim2SQLSetupConnection.ServerSockets)
                        {
                            sst.SendString(s);
                        }
                    }
                }
            }
        }
    }
}
