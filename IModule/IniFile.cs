using System;
using System.Collections.Generic;
using System.IO;

namespace Ini
{
    /// <summary>
    /// A settings file of [section] headers and key=value lines.
    /// </summary>
    public class IniFile
    {
        private String path;

        public IniFile(String INIPath)
        {
            path = INIPath;
        }

        /// <summary>
        /// Sets key in section to value, adding the file, section or key where missing and
        /// keeping every other line.
        /// </summary>
        public void IniWriteValue(String Section, String Key, String Value)
        {
            List<String> lines = readLines();
            int end;
            int index = find(lines, Section, Key, out end);
            if (index >= 0)
                lines[index] = Key + "=" + Value;
            else if (end >= 0)
                lines.Insert(end, Key + "=" + Value);
            else
            {
                lines.Add("[" + Section + "]");
                lines.Add(Key + "=" + Value);
            }
            File.WriteAllLines(path, lines.ToArray());
        }

        /// <summary>
        /// Returns the value of key in section, or String.Empty when the file, section or key is
        /// missing.
        /// </summary>
        public String IniReadValue(String Section, String Key)
        {
            List<String> lines = readLines();
            int end;
            int index = find(lines, Section, Key, out end);
            if (index < 0)
                return String.Empty;
            String line = lines[index];
            return line.Substring(line.IndexOf('=') + 1).Trim();
        }

        private List<String> readLines()
        {
            if (!File.Exists(path))
                return new List<String>();
            return new List<String>(File.ReadAllLines(path));
        }

        /// <summary>
        /// Returns the line of key in section, or -1. end is the line after the section's last
        /// entry, or -1 when the section is missing. Names match as the Windows profile calls
        /// match them, case ignored.
        /// </summary>
        private static int find(List<String> lines, String section, String key, out int end)
        {
            end = -1;
            bool inSection = false;
            for (int i = 0; i < lines.Count; i++)
            {
                String line = lines[i].Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    inSection = String.Equals(line.Substring(1, line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
                    if (inSection)
                        end = i + 1;
                }
                else if (inSection)
                {
                    int equals = line.IndexOf('=');
                    if (equals > 0 && String.Equals(line.Substring(0, equals).Trim(), key, StringComparison.OrdinalIgnoreCase))
                        return i;
                    if (line.Length > 0)
                        end = i + 1;
                }
            }
            return -1;
        }
    }
}
