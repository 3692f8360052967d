namespace nsNim2SQL
{
    /// <summary>
    /// State numbers used in events. Each number doubles as an index into Texts.
    /// </summary>
    public static class AlarmStates
    {
        public static readonly int MessageState = 100;
        public static readonly int StateStart = 1;
        public static readonly int StateStop = 2;
        public static readonly int StateAck = 3;
        public static readonly int StateEvent = 4;
        public static readonly int StateSeqStart = 5;
        public static readonly int StateSeqStop = 6;
        public static readonly int StateUserMsg = 7;
        public static readonly int StateSave = 8;
        public static readonly int StatePagemsg = 9;
        /// <summary>
        /// This value and the others are only meaningful where Texts holds a matching entry at that
        /// index.
        /// </summary>
        public static readonly int StateBackupDemand = 90;
        public static readonly int StateTest = 91;
        /// <summary>
        /// This value lies beyond the end of Texts, so any Texts[AlarmState] lookup with it throws.
        /// </summary>
        public static readonly int StateInvalid = 999;

        /// <summary>
        /// The position in this array is the state number, so entries must never be inserted,
        /// removed or reordered. The "INVALID" rows pad the gaps between defined numbers so that
        /// the later entries land on their own indexes. Any state at or beyond the array length has
        /// no text and throws when looked up.
        /// </summary>
        public static string[] Texts =
        {
            "INVALID",
            "Alarm start",
            "Alarm stop",
            "Ack ---", 
            "Event",
            "Seq start", 
            "Seq stop",
            "Usr Msg",
            "Save", 
            "Page",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",  
            "Message",
            "Abort", 
            "Allgood",
            "Paddress",
            "Openwindow",
            "DAILYTEST",
            "Test",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
            "INVALID",
        };

        /// <summary>
        /// Static fields initialise in textual order, so this must stay below Texts. Placed above
        /// it, Texts would still be null and type initialisation would fail.
        /// </summary>
        public static readonly string AlarmStartText = Texts[1];
    } // end of class AlarmStates
} // end of namespace nsNim2SQL
