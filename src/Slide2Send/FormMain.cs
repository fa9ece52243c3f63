using System;
using System.Collections.Generic;

namespace Slide2Send
{
    /// <summary>
    /// The start: opens the phone's SMS store and shows the inbox, one row per sender in
    /// conversation mode. Holds what the screens hand on to each other.
    /// </summary>
    public static class FormMain
    {
        public static FormStack fs;
        public static SmsCollection Smscollection;
        public static List<MySmsContact> Chosencontacts = new List<MySmsContact>();
        public static MySmsMessage chosensmsmessage;
        public static GroupedSmsListItem chosenconversation;
        public static string chosenfolder;
        public static string chosenletter;
        public static bool repopulate;

        [STAThread]
        static void Main()
        {
            Smscollection = new SmsCollection(Applicationsettings.Conversationmode);
            fs = new FormStack();
            fs.Push(Applicationsettings.Conversationmode ? typeof(FormConversationInbox) : typeof(FormInbox));
            fs.Run();
        }
    }
}
