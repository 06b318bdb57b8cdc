using System;
using System.IO;

namespace Data_Archiver.Helpers
{
    /// <summary>
    /// Appends lines to a text file, creating its folder when needed. One lock serves every logger,
    /// so workers can write at once.
    /// </summary>
    public class Logger
    {
        private static readonly object _writeLock = new object();
        private static readonly Logger _log = new Logger(AppDomain.CurrentDomain.BaseDirectory + @"\Logs", @"Log.txt") { ShowDateTime = true };

        private readonly string _directory;
        private readonly string _fileName;

        /// <summary>
        /// When true, each line starts with the date and time.
        /// </summary>
        public bool ShowDateTime { get; set; }

        public Logger(string directory, string fileName)
        {
            _directory = directory;
            _fileName = fileName;
        }

        public void Write(string message)
        {
            string line = ShowDateTime ? DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message : message;
            lock (_writeLock)
            {
                Directory.CreateDirectory(_directory);
                File.AppendAllText(Path.Combine(_directory, _fileName), line + Environment.NewLine);
            }
        }

        /// <summary>
        /// Writes to Logs\Log.txt under the application directory, with the date and time.
        /// </summary>
        public static void LOG_PRINT(string message)
        {
            _log.Write(message);
        }
    }
}
