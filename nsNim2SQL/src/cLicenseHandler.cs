/*
 * Reads a machine identifier from one of two native DLLs and checks a registration code against
 * it. The identifier is shown as four hyphen-separated hex byte pairs, and its low 15 bits key the
 * registration check.
 */
using System;
using System.Runtime.InteropServices;

namespace nsNim2SQL
{
    public static class cLicenseHandler
    {
        public const int DEMO_TIME = 30;

        public const int PARAMETER_SENTINELSERIALNUMBER = 102;

        [DllImport("Nimbus2.DLL", EntryPoint = "GetSystemId", CharSet = CharSet.Ansi)]
        public static extern uint GetSystemId_Nimbus2(string szSystemDisk);
        [DllImport("Nimbus3.DLL", EntryPoint = "GetSystemId", CharSet = CharSet.Ansi)]
        public static extern uint GetSystemId_Nimbus3(string szSystemDisk);

        /// <summary>
        /// Tries the GetSystemId_Nimbus3 import first and GetSystemId_Nimbus2 if that throws, for
        /// example when its DLL is absent; if both fail the result is 0.
        /// </summary>
        public static UInt32 GetSystemIdAsUInt()
        {
            UInt32 uSysId = 0;
            try
            {
                uSysId = GetSystemId_Nimbus3("C:\\");
            }
            catch
            {
                try
                {
                    uSysId = GetSystemId_Nimbus2("C:\\");
                }
                catch { }
            }

            return  uSysId;
        }
        public static string GetSystemIdAsString()
        {
            UInt32 uSysId = GetSystemIdAsUInt();
            // Eight upper-case hex digits split into pairs, e.g. 0x1A2B3C4D becomes '1A-2B-3C-4D'.
            string sSysId = uSysId.ToString("X8");
            sSysId = sSysId.Substring(0, 2) + "-" + sSysId.Substring(2, 2) + "-" + sSysId.Substring(4, 2) + "-" + sSysId.Substring(6, 2);
            return sSysId;
        }
        public static bool ValidateLicense(string sRegistrationCode)
        {
            int[] aInts = new int[4];
            // Only the low 15 bits of the identifier are used, e.g. 0x1A2B3C4D gives 0x3C4D.
            int iKey = (int)(GetSystemIdAsUInt() & 0x7fff);

            // Expects four groups of four hex digits at offsets 0, 5, 10 and 15; the characters
            // between them are not examined.
            if (sRegistrationCode.Length != 19)
                return false;

            try
            {
                aInts[0] = Int32.Parse(sRegistrationCode.Substring(0, 4), System.Globalization.NumberStyles.HexNumber) ^ 6054 ^ iKey;
                aInts[1] = Int32.Parse(sRegistrationCode.Substring(5, 4), System.Globalization.NumberStyles.HexNumber) ^ 8777 ^ iKey;
                aInts[2] = Int32.Parse(sRegistrationCode.Substring(10, 4), System.Globalization.NumberStyles.HexNumber) ^ 13958 ^ iKey;
                aInts[3] = Int32.Parse(sRegistrationCode.Substring(15, 4), System.Globalization.NumberStyles.HexNumber) ^ 17226 ^ iKey;
                // Each group, XORed with its own constant and the key, must come out zero. A group
                // that is not valid hex throws and falls through to false.
                if (aInts[0] == 0 && aInts[1] == 0 && aInts[2] == 0 && aInts[3] == 0)
                    return true;
                else
                    return false;
            }
            catch { }

            return false;
        }
    }
}
