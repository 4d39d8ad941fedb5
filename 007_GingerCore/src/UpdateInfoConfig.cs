/*
 * Holds one update key's description and two server addresses with their account names and
 * passwords, and moves them to and from line-based Name=Value text. The text constructor reads
 * back by name what ToString writes, one property per line.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace GingerCore
{
    /// <summary>
    /// An update key: where a client takes program and configuration updates from, with the
    /// accounts to use. Its text form (ToString, the constructor) is "Name=Value" lines; the key
    /// file holds it encrypted.
    /// </summary>
    public class UpdateInfoConfig
    {
        public UpdateInfoConfig()
        {
        }

        public UpdateInfoConfig(string text) : this()
        {
            Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // Accepts both Windows and Unix line ends and skips blank lines; null text leaves
            // every property empty.
            foreach (string line in (text ?? string.Empty).Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                int separator = line.IndexOf('=');
                // Lines without '=' or starting with it are skipped. Names are trimmed and matched
                // without case, values are kept as written, and a later line with the same name
                // wins.
                if (separator > 0)
                {
                    values[line.Substring(0, separator).Trim()] = line.Substring(separator + 1);
                }
            }
            Description = Read(values, nameof(Description));
            BinFtp = Read(values, nameof(BinFtp));
            BinFtpUser = Read(values, nameof(BinFtpUser));
            BinFtpPass = Read(values, nameof(BinFtpPass));
            ConfigFtp = Read(values, nameof(ConfigFtp));
            ConfigFtpUser = Read(values, nameof(ConfigFtpUser));
            ConfigFtpPass = Read(values, nameof(ConfigFtpPass));
        }

        public string Description { get; set; }
        public string BinFtp { get; set; }
        public string BinFtpUser { get; set; }
        public string BinFtpPass { get; set; }
        public string ConfigFtp { get; set; }
        public string ConfigFtpUser { get; set; }
        public string ConfigFtpPass { get; set; }

        private static string Read(Dictionary<string, string> values, string name)
        {
            string value;
            // A missing name gives an empty string rather than null, so a property that was null
            // when written comes back empty.
            return values.TryGetValue(name, out value) ? value : string.Empty;
        }

        public override string ToString()
        {
            StringBuilder text = new StringBuilder();
            // Lines end with the environment's newline, and the constructor accepts either kind.
            text.AppendLine(nameof(Description) + "=" + Description);
            text.AppendLine(nameof(BinFtp) + "=" + BinFtp);
            text.AppendLine(nameof(BinFtpUser) + "=" + BinFtpUser);
            text.AppendLine(nameof(BinFtpPass) + "=" + BinFtpPass);
            text.AppendLine(nameof(ConfigFtp) + "=" + ConfigFtp);
            text.AppendLine(nameof(ConfigFtpUser) + "=" + ConfigFtpUser);
            text.AppendLine(nameof(ConfigFtpPass) + "=" + ConfigFtpPass);
            return text.ToString();
        }
    }
}
