/*
 * Test helpers for running Nim2SQL. They write the ini settings and folders a run needs, clear
 * spool and log output between runs, and read today's log files even while the program still has
 * them open. They also poll for a condition with a timeout and copy the built program into a fresh
 * temp folder so it can start as a separate process. ChildProcess starts such a process, gathers
 * its stdout and stderr into one buffer, and waits for text there, pressing Return through xdotool
 * to dismiss message boxes. Test parallelization is turned off for the assembly, so runs sharing
 * folders and the X display do not overlap.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Nim2SQL.Tests
{
    /// <summary>
    /// Helpers shared by the tests: settings files, waiting, and Nim2SQL.exe run as its own process.
    /// </summary>
    static class TestSupport
    {
        /// <summary>The folder that Nim2SQL.exe was loaded from in this process.</summary>
        public static string AppDir { get { return nsNim2SQL.PrivateProfile.ApplicationPath(); } }

        /// <summary>
        /// Subfolders of a run folder; WriteSettings creates all of them, or only Settings when
        /// runFolders is false.
        /// </summary>
        public static readonly string[] RunFolders = { "Settings", "SysLogFiles", "AlarmLogFiles", "Spool/DB1", "Spool/DB2", "Spool/DB3", "Spool/DB4" };

        /// <summary>Writes Settings\Nim2SQL.ini and Settings\Nim2SQL_Filter.ini; with runFolders also the folders that Main makes.</summary>
        public static void WriteSettings(string dir, string nim2sqlIni, string filterIni, bool runFolders = true)
        {
            // CreateDirectory also makes missing parents and ignores existing folders, so Spool
            // comes along with Spool/DB1 and repeated calls are harmless.
            foreach (string sub in runFolders ? RunFolders : new[] { "Settings" })
                Directory.CreateDirectory(Path.Combine(dir, sub));
            File.WriteAllText(Path.Combine(dir, "Settings/Nim2SQL.ini"), nim2sqlIni);
            File.WriteAllText(Path.Combine(dir, "Settings/Nim2SQL_Filter.ini"), filterIni);
        }

        /// <summary>Empties the spool folders and log files of dir.</summary>
        public static void ClearRunFiles(string dir)
        {
            // Only files are deleted and the folders stay, so the spool tree is still in place for
            // the next run; missing folders are skipped.
            foreach (string sub in new[] { "SysLogFiles", "AlarmLogFiles", "Spool" })
                if (Directory.Exists(Path.Combine(dir, sub)))
                    foreach (string file in Directory.GetFiles(Path.Combine(dir, sub), "*", SearchOption.AllDirectories))
                        File.Delete(file);
        }

        /// <summary>
        /// Sorted so tests see the .spl files in a stable order; throws if the Spool/db folder does
        /// not exist.
        /// </summary>
        public static string[] SpoolFiles(string dir, string db)
        {
            string[] files = Directory.GetFiles(Path.Combine(dir, "Spool", db), "*.spl");
            Array.Sort(files);
            return files;
        }

        public static string SysLogText(string dir)
        {
            // The name carries the local date as yyyyMMdd; a missing file gives an empty string
            // rather than an exception.
            string path = Path.Combine(dir, "SysLogFiles", "SysLog_" + DateTime.Now.ToString("yyyyMMdd") + ".Log");
            return File.Exists(path) ? ReadShared(path) : "";
        }

        public static string AlarmLogText(string dir)
        {
            string path = Path.Combine(dir, "AlarmLogFiles", "AlarmLog_" + DateTime.Now.ToString("yyyyMMdd") + ".Log");
            return File.Exists(path) ? ReadShared(path) : "";
        }

        static string ReadShared(string path)
        {
            // Sharing ReadWrite and Delete lets this read succeed while Nim2SQL still holds the
            // log open for writing.
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            using (var reader = new StreamReader(stream))
                return reader.ReadToEnd();
        }

        /// <summary>
        /// Polls every 50 ms until the condition holds or time runs out, then checks once more so a
        /// condition met during the last sleep still counts.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds = 20000)
        {
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                if (condition())
                    return true;
                Thread.Sleep(50);
            }
            return condition();
        }

        /// <summary>A fresh folder holding the built Nim2SQL.exe, for runs of it as its own process.</summary>
        public static string CopyProgram()
        {
            string dir = Path.Combine(Path.GetTempPath(), "nim2sql-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Copies only Nim2SQL.exe, its .config and .dll/.so files, and skips any path
            // containing "Tests" so the test assemblies stay behind.
            foreach (string file in Directory.GetFiles(AppDir))
                if (Regex.IsMatch(file, @"(Nim2SQL\.exe(\.config)?|\.dll|\.so)$") && !file.Contains("Tests"))
                    File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            return dir;
        }

        /// <summary>Presses Return on the X display, which dismisses a message box of Nim2SQL.</summary>
        public static void PressReturn()
        {
            // Blocks until xdotool exits; it needs an X display to send the key to.
            Run("xdotool", "key Return");
        }

        public static int Run(string fileName, string arguments)
        {
            using (Process process = Process.Start(new ProcessStartInfo(fileName, arguments) { UseShellExecute = false }))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }
    }

    /// <summary>A program started as its own process, with what it prints collected.</summary>
    sealed class ChildProcess : IDisposable
    {
        public readonly Process Process;
        readonly StringBuilder output = new StringBuilder();

        public ChildProcess(string fileName, string arguments, string workingDirectory)
        {
            var info = new ProcessStartInfo(fileName, arguments)
            {
                UseShellExecute = false,
                WorkingDirectory = workingDirectory,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            Process = new Process { StartInfo = info };
            // Both streams share one buffer in arrival order. The lock is needed because the
            // handlers run on other threads while Output reads. At end of stream e.Data is null
            // and adds an empty line.
            Process.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            Process.ErrorDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            Process.Start();
            // Asynchronous reading must start only after Start, and it keeps the redirected pipes
            // drained.
            Process.BeginOutputReadLine();
            Process.BeginErrorReadLine();
        }

        public string Output { get { lock (output) return output.ToString(); } }

        /// <summary>Waits until text is printed, pressing Return now and then for a message box.</summary>
        public bool WaitForOutput(string text, bool pressReturn = false, int milliseconds = 30000)
        {
            int tick = 0;
            return TestSupport.WaitFor(() =>
            {
                // With WaitFor's 50 ms sleep, Return is pressed about once per second: on the
                // 20th, 40th and later polls.
                if (pressReturn && ++tick % 20 == 0)
                    TestSupport.PressReturn();
                return Output.Contains(text);
            }, milliseconds);
        }

        public void Dispose()
        {
            // Kills a still-running child so a failed test does not leave it running.
            if (!Process.HasExited)
                Process.Kill();
            Process.Dispose();
        }
    }
}
