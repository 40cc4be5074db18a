/*
 * Appends timestamped lines to a per-day file under the application's log folder, and a shared
 * lock keeps writers in this process from interleaving.
 */
using System;
using System.IO;

namespace webapidal
{
    public enum LogType { Overall = 0, }

    public class LogHelper
    {
        private static readonly object locker = new object();

        /// <summary>
        /// 写入站点log目录下当天的日志文件
        /// </summary>
        public static void Info(string message, LogType logType)
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log");
            lock (locker)
            {
                // Creating the folder on every call does no harm when it already exists.
                Directory.CreateDirectory(dir);
                File.AppendAllText(Path.Combine(dir, DateTime.Now.ToString("yyyy-MM-dd") + ".log"),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + logType + "] " + message + Environment.NewLine);
            }
        }
    }
}
