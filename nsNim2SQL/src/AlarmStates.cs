/*
 * Integer alarm state codes; Texts holds one display label per state, from InActive to Acked.
 */
namespace nsNim2SQL
{
    public class AlarmStates
    {
        public const int Unknown = -1;
        public const int InActive = 0;
        public const int Active = 1;
        public const int Acked = 2;

        public static string[] Texts = {"ÅTERGÅTT", "AKTIVT", "KVITTERAT" };
    }
}
