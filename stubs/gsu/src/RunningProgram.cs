using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Gsu
{
    /// <summary>
    /// A running process of the program: on Linux (Mono) a process whose command line names the
    /// program file (mono runs it as "mono WeldaRel.exe ..."), read from /proc; elsewhere a
    /// process whose main module is the program file, restarted without arguments.
    /// </summary>
    internal sealed class RunningProgram
    {
        public int Id { get; private set; }
        public string Executable { get; private set; }
        public string[] CommandLine { get; private set; }
        public string WorkingFolder { get; private set; }

        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr readlink(string path, byte[] buffer, IntPtr size);

        public static RunningProgram Find(string programFile)
        {
            int self = Process.GetCurrentProcess().Id;
            if (Directory.Exists("/proc/self"))
            {
                foreach (string folder in Directory.GetDirectories("/proc"))
                {
                    int id;
                    if (!int.TryParse(Path.GetFileName(folder), out id) || id == self)
                    {
                        continue;
                    }
                    RunningProgram found = FromProc(folder, id, programFile);
                    if (found != null)
                    {
                        return found;
                    }
                }
                return null;
            }
            foreach (Process process in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(programFile)))
            {
                try
                {
                    if (string.Equals(process.MainModule.FileName, programFile, StringComparison.OrdinalIgnoreCase))
                    {
                        return new RunningProgram { Id = process.Id, Executable = programFile, CommandLine = new string[0] };
                    }
                }
                catch (Exception)
                {
                    // a process of another user: not ours
                }
            }
            return null;
        }

        private static RunningProgram FromProc(string folder, int id, string programFile)
        {
            try
            {
                string[] commandLine = File.ReadAllText(Path.Combine(folder, "cmdline")).Split(new[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
                string workingFolder = ReadLink(Path.Combine(folder, "cwd"));
                if (commandLine.Length == 0 || workingFolder == null)
                {
                    return null;
                }
                for (int i = 0; i < commandLine.Length; i++)
                {
                    if (Path.GetFileName(commandLine[i]) == Path.GetFileName(programFile)
                        && Path.GetFullPath(Path.Combine(workingFolder, commandLine[i])) == programFile)
                    {
                        return new RunningProgram
                        {
                            Id = id,
                            Executable = ReadLink(Path.Combine(folder, "exe")) ?? commandLine[0],
                            CommandLine = commandLine,
                            WorkingFolder = workingFolder
                        };
                    }
                }
            }
            catch (Exception)
            {
                // the process has ended meanwhile, or is another user's
            }
            return null;
        }

        private static string ReadLink(string path)
        {
            byte[] buffer = new byte[4096];
            long length = readlink(path, buffer, (IntPtr)buffer.Length).ToInt64();
            return length <= 0 ? null : Encoding.UTF8.GetString(buffer, 0, (int)length);
        }
    }
}
