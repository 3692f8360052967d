namespace nsNim2SQL
{
    public class AlarmStates
    {
        public const int Unknown = -1;
        public const int InActive = 0;
        public const int Active = 1;
        public const int Acked = 2;

        /// <summary>
        /// Index order here is Active, InActive, Acked, which is not the order of the numeric
        /// values above.
        /// </summary>
        public static string[] Texts = {"AKTIVT", "ÅTERGÅTT", "KVITTERAT" };
    }
}
