// Stand-in for gsu.exe, the updater WeldaRel starts after it has downloaded an update
// (UpdateZipManager.StartCopy, UpdateGingerCtrl.StartCopy); it is not in the code base.
//   gsu.exe "<program file name>" "<program folder>" "<home folder>" "<temporary folder>"
// It waits until the program (that file in the program folder) has exited, copies every file of
// the temporary folder into the program folder (subfolders kept), deletes the temporary folder
// and starts the program again with the command line and working folder it had. It has no
// window: what it did goes to gsu.log in the home folder.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace Gsu
{
    internal static class Program
    {
        private static string _logFile;

        private static int Main(string[] args)
        {
            if (args.Length < 4)
            {
                Console.Error.WriteLine("gsu.exe <файл программы> <папка программы> <папка пользователя> <папка обновления>");
                return 2;
            }
            string programFile = Path.GetFullPath(Path.Combine(args[1], args[0]));
            string programFolder = Path.GetFullPath(args[1]);
            string tmpFolder = Path.GetFullPath(args[3]);
            _logFile = Path.Combine(args[2], "gsu.log");
            try
            {
                RunningProgram running = RunningProgram.Find(programFile);
                if (running != null)
                {
                    Log("Ожидание завершения программы " + programFile + " (" + running.Id + ")");
                    while (RunningProgram.Find(programFile) != null)
                    {
                        Thread.Sleep(250);
                    }
                }
                int count = CopyFolder(tmpFolder, programFolder);
                Log("Скопировано файлов: " + count + " из " + tmpFolder + " в " + programFolder);
                Directory.Delete(tmpFolder, true);
                Start(running, programFile);
                return 0;
            }
            catch (Exception ex)
            {
                Log("Ошибка: " + ex.Message);
                return 1;
            }
        }

        private static int CopyFolder(string source, string target)
        {
            int count = 0;
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                string destination = Path.Combine(target, file.Substring(source.Length).TrimStart(Path.DirectorySeparatorChar));
                Directory.CreateDirectory(Path.GetDirectoryName(destination));
                File.Copy(file, destination, true);
                count++;
            }
            return count;
        }

        private static void Start(RunningProgram running, string programFile)
        {
            ProcessStartInfo start = running != null && running.CommandLine.Length > 0
                ? new ProcessStartInfo(running.Executable, string.Join(" ", running.CommandLine.Skip(1).Select(Quote)))
                : new ProcessStartInfo(programFile);
            start.UseShellExecute = false;
            start.WorkingDirectory = running != null && running.WorkingFolder != null ? running.WorkingFolder : Path.GetDirectoryName(programFile);
            Process started = Process.Start(start);
            Log("Программа запущена: " + start.FileName + " " + start.Arguments + " (" + started.Id + ")");
        }

        private static string Quote(string arg)
        {
            return "\"" + arg.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }

        private static void Log(string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_logFile));
            File.AppendAllText(_logFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + text + Environment.NewLine);
        }
    }
}
