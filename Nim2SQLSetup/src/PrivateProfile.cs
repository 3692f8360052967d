/*
 * Builds file paths under the executable's Settings folder, reads and writes INI values through
 * the Win32 profile functions, and offers wildcard and delimiter helpers for strings. Callers pick
 * an INI file with IniFileFullname, then pass that path to the Get and Write methods.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Runtime.InteropServices;

namespace Nim2SQLSetup
{
	public partial class PrivateProfile
	{
		[DllImport("KERNEL32.DLL", SetLastError = true, CharSet = CharSet.Unicode)]
		static extern Int32 GetPrivateProfileString(string lpAppName, string lpKeyName,
		   string lpDefault, string lpReturnString, Int32 nSize, string lpFilename);

		[DllImport("KERNEL32.DLL", SetLastError = true, CharSet = CharSet.Unicode)]
		static extern Int32 GetPrivateProfileInt(string lpAppName, string lpKeyName,
		   Int32 iDefault, string lpFilename);

		[DllImport("KERNEL32.DLL", SetLastError = true, CharSet = CharSet.Unicode)]
		static extern Int32 WritePrivateProfileString(string lpAppName, string lpKeyName,
		   string lpString, string lpFilename);

		public const int INIFILE_DEFAULT = 0;
		public const int INIFILE_TESTALARMS = 1;
		public const int INIFILE_FILTER = 2;

		public static string ApplicationPath()
		{
			string sEXE = Assembly.GetExecutingAssembly().Location;
			System.IO.FileInfo fi = new System.IO.FileInfo(sEXE);
			String path = fi.Directory.FullName;
			return path;
		}

		public static string SettingsPath()
		{
			// The path is joined with a backslash, so the folder sits beside the running assembly.
			return ApplicationPath() + @"\Settings";
		}

		public static string LogFilesPath()
		{
			return ApplicationPath() + @"\LogFiles";
		}

		public enum IniFileIndex { Setup, Nim2SQL, Filter }

		/// <summary>
		/// Setup and Nim2SQL are both Nim2SQL.ini, the file that Nim2SQL reads its settings from.
		/// </summary>
		public static string IniFileFullname(IniFileIndex iniFileIndex)
		{
			// Setup and Nim2SQL both map to INIFILE_DEFAULT and so share Nim2SQL.ini; only Filter
			// selects the filter file.
			return IniFileFullname(iniFileIndex == IniFileIndex.Filter ? INIFILE_FILTER : INIFILE_DEFAULT);
		}

		public static string IniFileFullname(int iIniFile)
		{
			// Any number other than 1 or 2 falls through to Nim2SQL.ini.
			switch (iIniFile)
			{
				case INIFILE_TESTALARMS:
					return SettingsPath() + @"\Nim2SQL_TestAlarm.ini";
				case INIFILE_FILTER:
					return SettingsPath() + @"\Nim2SQL_Filter.ini";
				default:
					return SettingsPath() + @"\Nim2SQL.ini";
			}
		}

		public static string GetIniFileString(string iniFile, string category, string key, string defaultValue)
		{
			// The API writes into this 1024-character string, so a value longer than 1023
			// characters comes back cut off; Split drops the terminator and the leftover padding.
			string sTemp = new String(' ', 1024);
			GetPrivateProfileString(category, key, defaultValue, sTemp, 1024, iniFile);
			return sTemp.Split('\0')[0];
		}

		public static int GetIniFileInt(string iniFile, string category, string key, int defaultValue)
		{
			return GetPrivateProfileInt(category, key, defaultValue, iniFile);
		}

		public static void WriteIniFileString(string iniFile, string category, string key, string value)
		{
			WritePrivateProfileString(category, key, value, iniFile);
		}

		public static void WriteIniFileInt(string iniFile, string category, string key, int value)
		{
			WritePrivateProfileString(category, key, value.ToString(), iniFile);
		}

		public static List<string> GetCategories(string iniFile)
		{
			string sTemp = new String(' ', 64 * 1024);
			// With a null section the API returns every section name, each ending in a null, with
			// one more null at the end. For "A\0B\0\0" plus padding, Split gives A, B, an empty
			// entry and the padding; RemoveRange removes those last two.
			GetPrivateProfileString(null, null, null, sTemp, 64 * 1024, iniFile);
			List<string> categories = new List<string>(sTemp.Split('\0'));
			categories.RemoveRange(categories.Count - 2, 2);
			return categories;
		}

		public static List<string> GetKeys(string iniFile,	string category)
		{
			string sTemp = new String(' ', 32*1024);
			// A null key lists the section's key names in the same double-null layout, trimmed the
			// same way.
			GetPrivateProfileString(category, null, null, sTemp, 32 * 1024, iniFile);
			List<string> keys = new List<string>(sTemp.Split('\0'));
			keys.RemoveRange(keys.Count - 2, 2);
			return keys;
		}

		/// <summary>
		/// Returns the length of the longest comma-separated pattern that matches, or -1 if none
		/// does. For "abc" against "a*,abc", both match, and the result is 3.
		/// </summary>
		public static int MatchStringArray(string InScanString, string InSearchString)
		{
			string[] paramArray = InSearchString.Split(',');
			int Result = -1;
			foreach (string s in paramArray)
			{
				if (MatchString(InScanString, s))
				{
					if (Result == -1)
					{
						Result = s.Length;
					}
					else if (Result < s.Length)
					{
						Result = s.Length;
					}
				}
			}
			return Result;
		}

		/// <summary>
		/// True when InScanString matches the pattern as a whole: '*' matches any run of
		/// characters and '?' any one character.
		/// </summary>
		public static bool MatchString(string InScanString, string InPattern)
		{
			// iStar holds the last '*' seen and iStarScan the scan position it took over. On a
			// mismatch, the star absorbs one more character and matching retries. For "abc"
			// against "a*c", 'b' fails against 'c', and the star takes 'b', so 'c' matches.
			int iScan = 0, iPattern = 0, iStar = -1, iStarScan = 0;
			while (iScan < InScanString.Length)
			{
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
					iPattern = iStar + 1;
					iScan = ++iStarScan;
				}
				else
				{
					return false;
				}
			}
			// Trailing stars match an empty remainder.
			while (iPattern < InPattern.Length && InPattern[iPattern] == '*')
			{
				iPattern++;
			}
			return iPattern == InPattern.Length;
		}

		/// <summary>
		/// iItem counts from zero, and an index past the last field gives an empty string.
		/// </summary>
		public static string Item(string sString, int iItem, char chDelimiter)
		{
			string[] items = sString.Split(chDelimiter);
			if (items.GetLength(0) > iItem)
			{
				return items[iItem];
			}
			return "";
		}
	}
}
