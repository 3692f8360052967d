/*
 * Reads and writes Windows INI settings through the Win32 private-profile functions, and builds
 * the program's folder and INI file paths from the executable's directory. The string readers fill
 * a fixed-size buffer and cut the result at NUL separators. GetKeys feeds the best-match lookups,
 * which scan every key in a section and read each value as 'on/off|patterns|...'. They pick the
 * key whose longest matching wildcard pattern is longest. MatchStringArray and MatchString do the
 * pattern work, and Item extracts one delimited field.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.IO.Ports;
using System.Collections.Generic;

namespace nsNim2SQL
{
    public partial class PrivateProfile
    {
        /// <summary>
        /// Selectors for IniFileFullname; any other value resolves to the main Nim2SQL.ini.
        /// </summary>
        public const int INIFILE_DEFAULT = 0;
        public const int INIFILE_TESTALARMS = 1;
        public const int INIFILE_FILTER = 2;

        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", ExactSpelling = true, CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        private static extern int GetPrivateProfileString(
            string lpAppName,
            string lpKeyName,
            string lpDefault,
            string lpReturnString,
            int nSize,
            string lpFilename);
        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileIntW", ExactSpelling = true, CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        private static extern int GetPrivateProfileInt(
            string lpAppName,
            string lpKeyName,
            int iDefault,
            string lpFilename);
        [DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileStringW", ExactSpelling = true, CharSet = CharSet.Unicode,
            CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        private static extern int WritePrivateProfileString(
            string lpAppName,
            string lpKeyName,
            string lpString,
            string lpFilename);

        /// <summary>
        /// Directory of the executing assembly's file, so settings and logs are located beside the
        /// program whatever the working directory is.
        /// </summary>
        public static string ApplicationPath()
        {
            string sApplicationPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
            System.IO.FileInfo fi = new System.IO.FileInfo(sApplicationPath);
            string sApplicationDir = fi.Directory.FullName;
            return sApplicationDir;
        }
        /// <summary>
        /// These subfolder paths are plain concatenations with a backslash; none of these methods
        /// creates the folder.
        /// </summary>
        public static string SettingsPath()
        {
            return ApplicationPath() + "\\Settings";
        }
        public static string SysLogFilesPath()
        {
            return ApplicationPath() + "\\SysLogFiles";
        }
        public static string AlarmLogFilesPath()
        {
            return ApplicationPath() + "\\AlarmLogFiles";
        }
        public static string SpoolFilesPath()
        {
            return ApplicationPath() + "\\Spool";
        }
        public static string IniFileFullname()
        {
            return IniFileFullname(INIFILE_DEFAULT);
        }
        public static string IniFileFullname(int iIniFile)
        {
            string sIniFileFullname;
            switch (iIniFile)
            {
                case PrivateProfile.INIFILE_TESTALARMS:
                    sIniFileFullname = PrivateProfile.SettingsPath() + "\\Nim2SQL_TestAlarm.ini";
                    break;
                case PrivateProfile.INIFILE_FILTER:
                    sIniFileFullname = PrivateProfile.SettingsPath() + "\\Nim2SQL_Filter.ini";
                    break;
                default:
                    sIniFileFullname = PrivateProfile.SettingsPath() + "\\Nim2SQL.ini";
                    break;
            }
            return sIniFileFullname;
        }

        public static string GetIniFileString(string iniFile, string category, string key, string defaultValue)
        {
            // The 1024-character buffer caps the value length; the text up to the first NUL is
            // returned, so the padding spaces after the terminator are dropped.
            string sBuffer = new String(' ', 1024);
            GetPrivateProfileString(category, key, defaultValue, sBuffer, 1024, iniFile);
            return sBuffer.Split('\0')[0];
        }
        public static int GetIniFileInt(string iniFile, string category, string key, int defaultValue)
        {
            // A missing key yields defaultValue.
            return GetPrivateProfileInt(category, key, defaultValue, iniFile);
        }
        public static void WriteIniFileString(string iniFile, string category, string key, string value)
        {
            WritePrivateProfileString(category, key, value, iniFile);
        }
        public static void WriteIniFileInt(string iniFile, string category, string key, int value)
        {
            // Integers are stored as their decimal text.
            WritePrivateProfileString(category, key, value.ToString(), iniFile);
        }

        /// <summary>
        /// Lists every section name in the file; with null section and key the API returns the
        /// names NUL-separated, ending with an extra NUL.
        /// </summary>
        public static List<string> GetCategories(string iniFile)
        {
            string sBuffer = new String(' ', 65536);
            GetPrivateProfileString(null, null, null, sBuffer, 65536, iniFile);
            List<string> l = new List<string>(sBuffer.Split('\0'));
            // Splitting leaves an empty entry from the final NUL and the unused space padding as
            // the last two elements, e.g. "A\0B\0\0   " splits into A, B, "", "   ", and this
            // keeps only A and B.
            l.RemoveRange(l.Count - 2, 2);
            return l;
        }
        /// <summary>
        /// Same technique as GetCategories, but with the section given, so key names come back; the
        /// buffer holds 32768 characters.
        /// </summary>
        public static List<string> GetKeys(string iniFile, string category)
        {
            string sBuffer = new String(' ', 32768);
            GetPrivateProfileString(category, null, null, sBuffer, 32768, iniFile);
            List<string> l = new List<string>(sBuffer.Split('\0'));
            l.RemoveRange(l.Count - 2, 2);
            return l;
        }

        // Returns the key with the best matching ipaddress...
        public static string GetBestMatchingIP(string iniFile, string category, string ipaddress)
        {
            // Each value must start with an integer field: non-zero enables the entry, and a
            // non-numeric first field makes Int32.Parse throw out of this method. The second field
            // is a comma-separated list of wildcard patterns.
            string s = "";
            int iBestMatch = -1;
            List<string> keys = PrivateProfile.GetKeys(iniFile, category);
            foreach (string key in keys)
            {
                string sIPAddress = PrivateProfile.GetIniFileString(iniFile, category, key, "");
                string sOnOff = PrivateProfile.Item(sIPAddress, 0, '|');
                if (Int32.Parse(sOnOff) != 0)
                {
                    int iMatch = MatchStringArray(ipaddress, PrivateProfile.Item(sIPAddress, 1, '|'));
                    // The strict comparison keeps the first key on ties, and iMatch > 0 rejects
                    // both no match (-1) and a match by an empty pattern (0). Example: patterns
                    // 'ab*' (length 3) and 'abc*' (length 4) both match 'abcd', so the key holding
                    // 'abc*' wins.
                    if (iBestMatch < iMatch && iMatch > 0)
                    {
                        iBestMatch = iMatch;
                        s = key;
                    }
                }
            }
            // Empty string when no enabled entry matches.
            return s;
        }
        // Returns the key with the best matching string...
        public static string GetBestMatchingString(string iniFile, string category, string sString)
        {
            // Same selection as GetBestMatchingIP, applied to any text instead of an address.
            string s = "";
            int iBestMatch = -1;
            List<string> keys = PrivateProfile.GetKeys(iniFile, category);
            foreach (string key in keys)
            {
                string sStringFromIniFile = PrivateProfile.GetIniFileString(iniFile, category, key, "");
                string sOnOff = PrivateProfile.Item(sStringFromIniFile, 0, '|');
                if (Int32.Parse(sOnOff) != 0)
                {
                    int iMatch = MatchStringArray(sString, PrivateProfile.Item(sStringFromIniFile, 1, '|'));
                    if (iBestMatch < iMatch && iMatch > 0)
                    {
                        iBestMatch = iMatch;
                        s = key;
                    }
                }
            }
            return s;
        }
        /// <summary>
        /// Returns the zero-based field iItem of sString split on chDelimiter, or "" when there are
        /// fewer fields; e.g. Item("1|a*|IBM437", 2, '|') gives "IBM437" and index 3 gives "".
        /// </summary>
        public static string Item(string sString, int iItem, char chDelimiter)
        {
            string[] a;
            a = sString.Split(chDelimiter);
            if (a.GetLength(0) > iItem)
                return a[iItem];
            else
                return "";
        }
        /// <summary>
        /// Returns the length of the longest comma-separated pattern in InSearchString that matches
        /// InScanString, or -1 if none does. The length counts wildcard characters too, so 'ab*'
        /// scores 3 against 'abcd'. Patterns are not trimmed, so a space after a comma becomes part
        /// of the pattern.
        /// </summary>
        public static int MatchStringArray(string InScanString, string InSearchString)
        {
            string[] ssSplitted = InSearchString.Split(',');
            int iReturnMatchLen = -1;
            foreach (string s in ssSplitted)
            {
                if (MatchString(InScanString, s))
                    if (iReturnMatchLen < s.Length)
                        iReturnMatchLen = s.Length;
            }
            return iReturnMatchLen;
        }
        /// <summary>
        /// True when InScanString matches the pattern as a whole: '*' matches any run of
        /// characters and '?' any one character.
        /// </summary>
        public static bool MatchString(string InScanString, string InPattern)
        {
            // iStar remembers the position of the last '*' seen and iStarScan the scan position
            // where that star's match began. A later mismatch can then backtrack by letting the
            // star absorb one more character.
            int iScan = 0, iPattern = 0, iStar = -1, iStarScan = 0;
            while (iScan < InScanString.Length)
            {
                // Literal characters compare case-sensitively; '?' consumes exactly one scan
                // character.
                if (iPattern < InPattern.Length && (InPattern[iPattern] == '?' || InPattern[iPattern] == InScanString[iScan]))
                {
                    iScan++;
                    iPattern++;
                }
                else if (iPattern < InPattern.Length && InPattern[iPattern] == '*')
                {
                    iStar = iPattern++;
                    iStarScan = iScan;
                }
                else if (iStar >= 0)
                {
                    // Backtrack: restart just after the star and retry one character further on.
                    // Example: 'abc' against 'a*c' records the star at pattern index 1, fails 'c'
                    // against 'b', then resumes at scan index 2, where 'c' matches.
                    iPattern = iStar + 1;
                    iScan = ++iStarScan;
                }
                else
                    return false;
            }
            // Trailing stars can match nothing, so skipping them lets 'ab' match 'ab*'. An empty
            // scan string therefore matches only an empty or all-star pattern.
            while (iPattern < InPattern.Length && InPattern[iPattern] == '*')
                iPattern++;
            return iPattern == InPattern.Length;
        }
    };
}
