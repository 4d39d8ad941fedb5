using System.Text;
using System.Runtime.InteropServices;

namespace LanbeVex
{
    /// <summary>
    /// Static class that holds some Input Language routines
    /// </summary>
    public static class InputLanguageUtils
    {
        [DllImport("user32.dll")]
        private static extern long LoadKeyboardLayout(string pwszKLID, uint Flags);
        
        [DllImport("user32.dll")]
        private static extern long GetKeyboardLayoutName(StringBuilder pwszKLID);


        /// <summary>
        /// Returns active keboard layout
        /// </summary>
        /// <returns>Keyboard Layout Name</returns>
        public static string GetKeyboardLayout()
        {
            StringBuilder name = new StringBuilder();
            // The name is written into the StringBuilder's default 16-character buffer.
            GetKeyboardLayoutName(name);
            return name.ToString();
        }

        /// <summary>
        /// Set KeyBoard layout
        /// </summary>
        /// <param name="layout">KeyBoard Layout name to set</param>
        public static void SetKeyboardLayout(string layout)
        {
            // Flags 1 (KLF_ACTIVATE) activates the layout, and the returned handle is discarded.
            LoadKeyboardLayout(layout, 1);
        }
    }
}
