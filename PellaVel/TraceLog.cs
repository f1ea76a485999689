using System;
using System.IO;

namespace PellaVel
{
    /// <summary>
    /// 日志记录: 带时间的行写入日志文件 (LOGON) 和控制台 (CONSOLE)
    /// </summary>
    public static class TraceLog
    {
        #region 屬性變量

        public static bool LOGON = false;           //写入日志文件开关
        public static bool CONSOLE = false;         //输出到控制台开关

        private static string logFile = null;       //日志文件
        private static readonly object locker = new object();

        #endregion

        /// <summary>
        /// 日志初始化
        /// </summary>
        /// <param name="path">日志目录</param>
        /// <param name="name">日志文件名</param>
        /// <param name="append">true 接着原有日志写, false 重新开始</param>
        public static void Init(string path, string name, bool append)
        {
            logFile = Path.Combine(path, name + ".log");
            if (!append && File.Exists(logFile))
                File.Delete(logFile);
        }

        /// <summary>
        /// 写一行日志
        /// </summary>
        /// <param name="value">日志内容</param>
        public static void WriteLine(string value)
        {
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "\t" + value;

            if (CONSOLE)
                Console.WriteLine(line);

            // Until Init has run, logFile is null, so nothing reaches the file even with LOGON
            // set.
            if (LOGON && logFile != null)
            {
                // The lock stops concurrent appends from interleaving. The timestamp is taken
                // before it, so file lines can land out of time order.
                lock (locker)
                {
                    File.AppendAllText(logFile, line + Environment.NewLine);
                }
            }
        }
    }
}
