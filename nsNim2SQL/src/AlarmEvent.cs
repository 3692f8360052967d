/*
 * Holds one alarm event and routes it. RouteEvent looks up a routing line in the filter INI file,
 * first by the client IP and then by the first text field. It flags each destination the routing
 * line selects and, unless database routing is turned off, writes the event to a spool file in
 * that destination's subdirectory. RestoreFromDisk reads such a spool file back into an instance
 * made with the parameterless constructor. The event number comes from the shared
 * Nim2SQL.EventCounter, which RouteEvent advances and saves after each event.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace nsNim2SQL
{
    public class AlarmEvent
    {
        public const int MaxTextElements = 16;

        /// <summary>
        /// Every entry starts as "" so the log lines and spool files never write null; StoreToDisk
        /// writes all 16 entries, and RestoreFromDisk reads 16 back.
        /// </summary>
        public string[] sTexts = new string[MaxTextElements];                         // max 16 static description-fields, can contain messages etc

        public int AlarmState;                                                        // alarmenum from Nimbus

        public DateTime AlarmDateTime = new DateTime();                               // time this event occured on the rtu (not when inserted into Nim2SQL)
        public DateTime ArrivedDateTime = new DateTime();

        public string BestMatchDescription;                                           // A human readable string (like "Line 1 RTU 2") that identifies the IP address or tag 
                                                                                //  matched for this event
        public string sClientIP;                                                      // the IP address of the RTU that sent this event to Nimbus, an IP address

        /// <summary>
        /// The index of each name matches the DestinationDBn constants below, and the name is also
        /// the spool subdirectory StoreToDisk writes into.
        /// </summary>
        public static string[] DestinationNames = new string[] { "DB1", "DB2", "DB3", "DB4" };

        public const int DestinationDB1 = 0;
        public const int DestinationDB2 = 1;
        public const int DestinationDB3 = 2;
        public const int DestinationDB4 = 3;

        /// <summary>
        /// Sized to MaxTextElements, but RouteEvent only sets indexes 0 to 3; StoreToDisk still
        /// writes all 16 flags.
        /// </summary>
        public bool[] Destinations = new bool[MaxTextElements];                       // used to hold info where this event will be sent
        public string DestinationsAsText = "";                                        // Header text for events on destinations like SMTP or email

        public bool DontRouteEventToDB = false;                                       // set to true for some events, don't want them in DB (don't route to db1-db4)

        /// <summary>
        /// Taken from Nim2SQL.EventCounter at the start of RouteEvent, so it stays 0 until the
        /// event is routed or restored.
        /// </summary>
        public int EventNumber = 0;                                                   // assigned event number when event entered processing queue (EventInputQueue :-)

        public AlarmEvent(bool bDontRouteEventToDB, int iAlarmState, string sClient,
                string sAlarmDate, string sAlarmTime)
        {
            int i;                                                                      

            DontRouteEventToDB = bDontRouteEventToDB;
            AlarmState = iAlarmState;
            sClientIP = sClient;

            // The date and time are joined with one space and must match "yyyy-MM-dd HH:mm:ss"
            // exactly. Any parse failure falls back to the current time instead of rejecting the
            // event.
            try
            {
                System.IFormatProvider format = new System.Globalization.CultureInfo("en-US");
                AlarmDateTime = DateTime.ParseExact(sAlarmDate + " " + sAlarmTime,
                    "yyyy-MM-dd HH:mm:ss", format);
            }
            catch
            {
                AlarmDateTime = DateTime.Now;
            }
            ArrivedDateTime = DateTime.Now;

            for (i = 0; i < sTexts.GetLength(0); i++)
            {
                sTexts[i] = "";
            }
        }
        public AlarmEvent()                                                           // the basic constructor, used when restoring events
                                                                                        //  from disk
        {
            int i;

            // -1 marks an event that has not been loaded yet; RestoreFromDisk overwrites it from
            // the spool file.
            AlarmState = -1;
            AlarmDateTime = DateTime.Now;
            ArrivedDateTime = DateTime.Now;

            for (i = 0; i < sTexts.GetLength(0); i++)
            {
                sTexts[i] = "";
            }
        }
        public void RouteEvent()
        {
            string sRoutingText = "";
            string sBestMatchText;

            string sFilename;

            sFilename = PrivateProfile.IniFileFullname(PrivateProfile.INIFILE_FILTER);
            // The client address is passed through PrivateProfile.Item with index 0 and ':' as
            // separator before it is matched in the IPFilter section.
            string sBestMatchIP = PrivateProfile.GetBestMatchingIP(sFilename, "IPFilter", PrivateProfile.Item(sClientIP, 0, ':'));
            
            // This is read before the counter is incremented at the end, so StoreToDisk, called in
            // between, puts the same number in the spool file name.
            EventNumber = Nim2SQL.EventCounter;

            // An IP match wins, and the TagFilter section, which is keyed on sTexts[0], is only
            // searched when no IP matched. If neither matches, BestMatchDescription stays unset.
            if (sBestMatchIP != "")                                                    // we've found a matching ip address (highest priority)
            {
                BestMatchDescription = sBestMatchIP;
                sRoutingText = PrivateProfile.GetIniFileString(sFilename, "IPFilter", sBestMatchIP, "");
            }
            else
            {
                sBestMatchText = PrivateProfile.GetBestMatchingString(sFilename, "TagFilter", sTexts[0]);

                if (sBestMatchText != "")
                {
                    BestMatchDescription = sBestMatchText;
                    sRoutingText = PrivateProfile.GetIniFileString(sFilename, "TagFilter", sBestMatchText, "");
                }
            }

            if (sRoutingText == "")
            {
				Nim2SQL.SysLog.SysLog("No destination for event id " + EventNumber +
                    " (" + sTexts[0] + "/" + sTexts[1] + "/" + sTexts[2] + "/" +
                    sTexts[3] + "/" + sTexts[4] + "/" + sTexts[5] + ")");
            }
            else
            {
                // Fields 2 to 5 of the '|'-separated routing text map to DB1 to DB4, and "-"
                // leaves that destination out. Example: for "a|b|x|-|x|-", DB1 and DB3 are
                // selected.
                for (int iDestination = 0; iDestination < DestinationNames.GetLength(0); iDestination++)
                {
                    if (PrivateProfile.Item(sRoutingText, iDestination + 2, '|') != "-")   // if the destination isn't '-', then route this event to this destination
                    {
                        Destinations[iDestination] = true;
                        AddDestinationText(DestinationNames[iDestination]);             // add it to a header we'll need later...
                        
                        // When DontRouteEventToDB is set, the destination is still flagged and
                        // named in the header text, but no spool file is written.
                        if (!DontRouteEventToDB)                               // check if event should not be sent to any of the db:s
                        {
                            if (iDestination == AlarmEvent.DestinationDB1 ||
                                iDestination == AlarmEvent.DestinationDB2 ||
                                iDestination == AlarmEvent.DestinationDB3 ||
                                iDestination == AlarmEvent.DestinationDB4)
                            {
                                StoreToDisk(DestinationNames[iDestination]);
                            }
                        }
                    }
                }

				Nim2SQL.SysLog.SysLog("Event id " + EventNumber + " (" + 
                    AlarmStates.Texts[AlarmState] +") (" + 
                    sTexts[0] + "/" + sTexts[1] + "/" + sTexts[2] + "/" +
					sTexts[3] + "/" + sTexts[4] + "/" + sTexts[5] + ") matched '" + 
                    BestMatchDescription + "', will be sent to destinations '" + 
                    DestinationsAsText.Trim() + "'");

            }
			// Runs whether or not a destination was found.
			Nim2SQL.SysLog.AddAlarmEvent(this);

            Nim2SQL.EventCounter++;
            // The number wraps after 999999 back to 0. With the D4 format in StoreToDisk, file
            // names carry at least four digits (42 gives "0042", 123456 stays "123456").
            if (Nim2SQL.EventCounter >= 1000000)
                Nim2SQL.EventCounter = 0;

            // save it directly so we don't generate same id twice if Nim2SQL stops
            PrivateProfile.WriteIniFileInt(PrivateProfile.IniFileFullname(), "General", "EventCounter", Nim2SQL.EventCounter);
        }
        public void AddDestinationText(string NewDestination)
        {
            if (DestinationsAsText == "")
                DestinationsAsText = NewDestination;
            else
                DestinationsAsText = DestinationsAsText + ", " + NewDestination;
        }
        /// <summary>
        /// File layout, one value per line: state number, state text, event number, arrival time,
        /// alarm time, client IP, match description, then one line of 16 comma-terminated 0/1
        /// flags, 10 "&lt;reserved&gt;" lines, and the 16 texts.
        /// </summary>
        public void StoreToDisk(string SpoolDir)
        {
            string sSpoolfile;
            StreamWriter objWriter = null;
            int i;

            // Builds a name like SpoolDir\yyyyMMdd_HHmmss_0042 under the spool path, with the
            // current time and the current counter value.
            sSpoolfile = PrivateProfile.SpoolFilesPath() + "\\" + SpoolDir + "\\" +
                string.Format("{0:yyyyMMdd}_{0:HHmmss}_{1:D4}",
                DateTime.Now, Nim2SQL.EventCounter);
            try
            {
                // Writing to ".tmp" and renaming to ".spl" only after Close means a file appears
                // under the .spl name only once it has been fully written.
                objWriter = File.CreateText(sSpoolfile + ".tmp");
                objWriter.WriteLine(AlarmState.ToString());
                objWriter.WriteLine(AlarmStates.Texts[AlarmState]);
                objWriter.WriteLine(EventNumber.ToString());
                objWriter.WriteLine(ArrivedDateTime.ToString());
                objWriter.WriteLine(AlarmDateTime.ToString());
                objWriter.WriteLine(sClientIP);
                objWriter.WriteLine(BestMatchDescription);

                foreach (bool bItem in Destinations)
                {
                    objWriter.Write((bItem == true) ? "1," : "0,");
                }
                objWriter.WriteLine("");
                for (i = 0; i < 10; i++)
                {
                    objWriter.WriteLine("<reserved>");                              // not used anymore, was source for description, don't need it no more
                }
                foreach (string sItem in sTexts)
                {
                    objWriter.WriteLine(sItem);
                }
                objWriter.Close();
                // File.Move throws if the target already exists. The catch below then logs the
                // error, and the .tmp file stays where it is.
                File.Move(sSpoolfile + ".tmp", sSpoolfile + ".spl");
            }
            catch (Exception exx)
            {
                // objWriter is null when CreateText itself failed, so it is only closed if it was
                // opened.
                if (objWriter != null)
                {
                    objWriter.Close();
                }
				Nim2SQL.SysLog.SysLog("Could not spool file to disk '" + sSpoolfile + "' (" + exx.Message + ")");
            }
        }
        /// <summary>
        /// Expects the layout written by StoreToDisk and returns false, after logging, on any read
        /// or parse error.
        /// </summary>
        public bool RestoreFromDisk(string FileName)
        {
            try
            {
                StreamReader reader = System.IO.File.OpenText(FileName);
                AlarmState = int.Parse(reader.ReadLine());
                // The state text is skipped because it can be looked up again from
                // AlarmStates.Texts with AlarmState.
                reader.ReadLine();       // not used, retrieved from AlarmStates list
                EventNumber = int.Parse(reader.ReadLine());
                // DateTime.Parse uses the current culture, matching the culture DateTime.ToString
                // used when the file was written.
                ArrivedDateTime = DateTime.Parse(reader.ReadLine());
                AlarmDateTime = DateTime.Parse(reader.ReadLine());
                sClientIP = reader.ReadLine();
                BestMatchDescription = reader.ReadLine();
                // This reads the line that holds the 0/1 flags, stores it as text in
                // DestinationsAsText, and leaves the Destinations array unchanged.
                DestinationsAsText = reader.ReadLine();
                for (int i = 0; i < 10; i++)        // skip reserved rows
                {
                    reader.ReadLine();
                }
                for (int i = 0; i < sTexts.GetLength(0); i++)
                {
                    // ReadLine returns null past the end of the file, so a shorter file leaves
                    // null entries here instead of raising an error.
                    sTexts[i] = reader.ReadLine();
                }

                reader.Close();
            }
            catch (Exception exx)
            {
				Nim2SQL.SysLog.SysLog("Could not read spool file '" + FileName + "' (" + exx.Message + ")");
                return false;
            }
            return true;
        }
    }
}
