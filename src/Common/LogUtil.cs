using System;
using System.IO;

namespace GARVOZA.Common
{
    /// <summary>Text log of the program: one file a day under Log\, or Log\{logName} when a name is given.</summary>
    public static class LogUtil
    {
        private static readonly object Sync = new object();

        public static void WriteLog(string logName, string message)
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", logName ?? "");
            lock (Sync)
            {
                Directory.CreateDirectory(dir);
                File.AppendAllText(Path.Combine(dir, DateTime.Now.ToString("yyyy-MM-dd") + ".log"),
                    DateTime.Now.ToString("HH:mm:ss.fff") + " " + message + Environment.NewLine);
            }
        }
    }
}
