/*
 * Reads single values from an INI-style text file whose path is given to the constructor.
 * IniReadValue rereads the whole file on every call. It tracks the current [section] line by line
 * and returns the trimmed text after the first '=' of the first matching key. Section and key
 * names are matched ignoring case.
 */
using System;
using System.IO;

namespace PellaVel
{
    /// <summary>
    /// INI 文件读取
    /// </summary>
    public class INIClass
    {
        private string inipath;

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="INIPath">文件路径</param>
        public INIClass(string INIPath)
        {
            inipath = INIPath;
        }

        /// <summary>
        /// 验证文件是否存在
        /// </summary>
        public bool ExistINIFile()
        {
            return File.Exists(inipath);
        }

        /// <summary>
        /// 读出INI文件
        /// </summary>
        /// <param name="Section">项目名称(如 [TypeName] )</param>
        /// <param name="Key">键</param>
        /// <returns>键值, 没有时为空字符串</returns>
        public string IniReadValue(string Section, string Key)
        {
            // Lines before any section header count as section "", so asking for Section "" finds
            // them.
            string section = "";

            // File.ReadAllLines throws if the file is missing; ExistINIFile can be checked first.
            foreach (string text in File.ReadAllLines(inipath))
            {
                string line = text.Trim();
                // pos > 0 skips lines without '=' and lines that start with it. For "Port = 8080
                // ", the key is "Port" and the value is "8080".
                int pos = line.IndexOf('=');

                if (line.StartsWith("[") && line.EndsWith("]"))
                    section = line.Substring(1, line.Length - 2).Trim();
                else if (pos > 0 && String.Equals(section, Section, StringComparison.OrdinalIgnoreCase)
                    && String.Equals(line.Substring(0, pos).Trim(), Key, StringComparison.OrdinalIgnoreCase))
                    return line.Substring(pos + 1).Trim();
            }
            // Also returned when the section exists but the key does not.
            return "";
        }
    }
}
