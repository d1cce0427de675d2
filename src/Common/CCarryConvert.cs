/*
 * Appends tab-separated records of what the program did to one text file per day in a DarkCasket
 * folder beside the executable, and deletes day files last written before the kept span. It also
 * has a bit reader. Every writer takes one shared lock, so lines written through it from
 * concurrent threads do not interleave.
 */
using System;
using System.IO;
using GARVOZA.WCS;

namespace GARVOZA.Common
{
    /// <summary>The black box (黑匣子): one operation log file a day, kept CStaticClass.SaveDays days; and bit helpers.</summary>
    public static class CCarryConvert
    {
        private static readonly object Sync = new object();

        public static string DarkCasketPath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DarkCasket"); }
        }

        public static void WriteDarkCasket(string source, string action, string key, string detail)
        {
            WriteDarkCasket(source, action, key, detail, "");
        }

        public static void WriteDarkCasket(string source, string action, string key, string detail, string extra)
        {
            string line = string.Join("\t", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), source, action, key, detail, extra);
            lock (Sync)
            {
                Directory.CreateDirectory(DarkCasketPath);
                File.AppendAllText(Path.Combine(DarkCasketPath, DateTime.Now.ToString("yyyyMMdd") + ".txt"), line + Environment.NewLine);
            }
        }

        /// <summary>Deletes the black-box files older than CStaticClass.SaveDays days.</summary>
        public static void NeatenDarkCasket()
        {
            if (!Directory.Exists(DarkCasketPath)) return;
            // With SaveDays 7, any file last written before midnight seven days ago is deleted. A
            // SaveDays that is not a whole number throws here.
            DateTime oldest = DateTime.Today.AddDays(-Convert.ToInt32(CStaticClass.SaveDays));
            foreach (string file in Directory.GetFiles(DarkCasketPath, "*.txt"))
            {
                if (File.GetLastWriteTime(file) < oldest)
                {
                    File.Delete(file);
                }
            }
        }

        /// <summary>Bit bitIndex (0..7) of value, as 0 or 1.</summary>
        public static int GetBitFromInteger(int value, int bitIndex)
        {
            // Example: value 10 (binary 1010) gives 1 for bitIndex 1 and 0 for bitIndex 2.
            return (value >> bitIndex) & 1;
        }
    }
}
