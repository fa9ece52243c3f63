using System;
using System.IO;

namespace Slide2Send
{
    public class LoggingServices
    {
        /// <summary>
        /// Appends the message to the file as one line after the date and time.
        /// </summary>
        public static void WriteToLog(string file, string message)
        {
            File.AppendAllText(file, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine);
        }

        /// <summary>
        /// The log file "name.log" beside the exe.
        /// </summary>
        public static string GenerateDefaultLogFileName(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name + ".log");
        }
    }
}
