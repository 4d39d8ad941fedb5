using System;

namespace GingerCore
{
    public static class GinUtils
    {
        /// <summary>
        /// Compares versions such as "1.2.10.0" part by part as numbers ("_" also separates
        /// parts); a missing part counts as 0. Negative, zero or positive as for Compare.
        /// </summary>
        public static int CompareVersions(string version1, string version2)
        {
            string[] parts1 = (version1 ?? string.Empty).Split('.', '_');
            string[] parts2 = (version2 ?? string.Empty).Split('.', '_');
            for (int i = 0; i < Math.Max(parts1.Length, parts2.Length); i++)
            {
                long part1 = i < parts1.Length ? ParsePart(parts1[i]) : 0;
                long part2 = i < parts2.Length ? ParsePart(parts2[i]) : 0;
                if (part1 != part2)
                {
                    return part1 < part2 ? -1 : 1;
                }
            }
            return 0;
        }

        private static long ParsePart(string part)
        {
            long value;
            return long.TryParse(part.Trim(), out value) ? value : 0;
        }

        public static bool IsVersionMore(string version, string thanVersion)
        {
            return CompareVersions(version, thanVersion) > 0;
        }
    }
}
