using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace GingerCore
{
    public static class ShellUtils
    {
        /// <summary>
        /// Opens a file, folder or link with the program the system associates with it
        /// (xdg-open outside Windows). A failure is shown in a message box.
        /// </summary>
        public static void OpenFile(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return;
            }
            try
            {
                ProcessStartInfo start;
                if (Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX)
                {
                    start = new ProcessStartInfo("xdg-open", "\"" + fileName.Replace("\"", "\\\"") + "\"") { UseShellExecute = false };
                }
                else
                {
                    start = new ProcessStartInfo(fileName) { UseShellExecute = true };
                }
                using (Process.Start(start))
                {
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Не удалось открыть '" + fileName + "': " + ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
