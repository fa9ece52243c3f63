using System;
using System.Configuration;

namespace Slide2Send
{
    /// <summary>
    /// The switches that a user sets in the appSettings of Slide2Send.exe.config.
    /// </summary>
    public class Applicationsettings
    {
        public static bool Debug = Read("Debug");
        public static bool Conversationmode = Read("Conversationmode");

        private static bool Read(string key)
        {
            return "true".Equals(ConfigurationManager.AppSettings[key], StringComparison.OrdinalIgnoreCase);
        }
    }
}
