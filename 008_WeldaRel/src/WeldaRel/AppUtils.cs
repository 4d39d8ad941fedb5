/*
 * Turns configured paths that may begin with the {Application} token into absolute paths under the
 * executable's startup folder, and turns such paths back into the token form for storage. It also
 * copies a form's bounds into a SettingForm, stores them through a SettingsManager, and restores
 * them so the window keeps its minimum size and stays inside the given screen's working area.
 */
using System;

using System.Windows.Forms;
using System.Drawing;

using GingerCore;

namespace WeldaRel
{
    public static class AppUtils
    {
        /// <summary>
        /// An empty HomePath falls back to a folder named after DisplayName under the roaming
        /// application data folder. For example, DisplayName "X" gives ...\AppData\Roaming\X.
        /// </summary>
        public static string GetHomePath(ConfigSourceItem item)
        {
            if (string.IsNullOrEmpty(item.HomePath))
            {
                return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), item.DisplayName);
            }
            else
            {
                if (item.HomePath.StartsWith("{Application}"))
                {
                    // Replace substitutes every occurrence of the token, not just the leading one.
                    return item.HomePath.Replace("{Application}", Application.StartupPath);
                }
                else
                {
                    return item.HomePath;
                }
            }
        }
        public static string GetConfigFile(ConfigSourceItem item)
        {
            if (String.IsNullOrEmpty(item.Adress)) return string.Empty;
            if (item.Adress.StartsWith("{Application}"))
            {
                return item.Adress.Replace("{Application}", Application.StartupPath);
            }
            return item.Adress;
        }
        public static string GetConfigFile(string adress)
        {
            if (string.IsNullOrEmpty(adress)) return string.Empty;
            if (adress.StartsWith("{Application}"))
            {
                return adress.Replace("{Application}", Application.StartupPath);
            }
            else
            {
                return adress;
            }
        }

        /// <summary>
        /// Reverses the token substitution. With startup path C:\App, the path C:\App\data becomes
        /// {Application}\data; other paths are returned unchanged.
        /// </summary>
        public static string HomePathNormalize(string original)
        {
            if (original.StartsWith(Application.StartupPath))
            {
                return "{Application}" + original.Substring(Application.StartupPath.Length);
            }
            else return original;
        }

        public static bool StartWithApplicationLocator(string adress)
        {
           if (String.IsNullOrWhiteSpace(adress)) return false;
           if (adress.StartsWith("{Application}"))
           {
               return true;
           }
           return false;
        }

        public static SettingForm SettingFromForm(Form f)
        {
            return new SettingForm()
            {
                FormName = f.Name,
                Left = f.Left,
                Top = f.Top,
                Width = f.Width,
                Height = f.Height
            };
        }


        public static void FormSettingSave(Form f, SettingsManager sm)
        {
            sm.SettingFormStore(SettingFromForm(f));
        }

        /// <summary>
        /// The form's current bounds are captured first and serve as the defaults that
        /// SettingFormRestore may overwrite. The values are then clamped before they are applied to
        /// the form.
        /// </summary>
        public static void FormSettingRestore(Form f, SettingsManager sm, Screen scr)
        {
            SettingForm fs = SettingFromForm(f);
            sm.SettingFormRestore(fs);
            Rectangle wrCurRes = scr.WorkingArea;
            if (fs.Left < 0) fs.Left = 0;
            if (fs.Top < 0) fs.Top = 0;
            // Width is raised to the minimum, or else cut to the working area: 2000 on a 1920-wide
            // area becomes 1920.
            if (fs.Width < f.MinimumSize.Width)
            {
                fs.Width = f.MinimumSize.Width;
            }
            else if (fs.Width > wrCurRes.Width)
            {
                fs.Width = wrCurRes.Width;
            }
            if (fs.Height < f.MinimumSize.Height)
            {
                fs.Height = f.MinimumSize.Height;
            }
            else if (fs.Height > wrCurRes.Height)
            {
                fs.Height = wrCurRes.Height;
            }

            f.Width = fs.Width;
            f.Height = fs.Height;
            f.Left = fs.Left;
            f.Top = fs.Top;
            // Once sizing is done, a window that runs past the right edge is shifted left. With
            // Right 1920, Width 800 and Left 1500, Left becomes 1120.
            if (f.Left + f.Width > wrCurRes.Right)
            {
                f.Left = wrCurRes.Right - f.Width;
            }
            if (f.Top + f.Height > wrCurRes.Bottom)
            {
                f.Top = wrCurRes.Bottom - f.Height;
            }
        }
    }


    
}
