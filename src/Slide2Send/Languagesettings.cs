/*
 * Holds the fixed English texts that the screens use for menu keys, labels and message boxes. They
 * are constants, so any change means rebuilding the program.
 */
namespace Slide2Send
{
    /// <summary>
    /// Only the nested Language class holds the texts.
    /// </summary>
    public class Languagesettings
    {
        /// <summary>
        /// The texts that the screens show, in English.
        /// </summary>
        public static class Language
        {
            public const string Contacts = "Contacts";
            public const string Menu = "Menu";
            public const string About = "About";
            public const string DeleteAll = "Delete all";
            public const string Exit = "Exit";
            public const string Minimize = "Minimize";
            public const string Refresh = "Refresh";
            public const string AreYouSure = "Are you sure?";
            public const string DeleteAllMessages = "Delete all messages";
            public const string Back = "Back";
            public const string Delete = "Delete";
            public const string DeleteMessage = "Delete message";
            /// <summary>
            /// This is the label of FormContact's right key, which opens the letter picker.
            /// </summary>
            public const string Abc = "A-Z";
            public const string To = "To";
            public const string Message = "Message";
            public const string NewMessage = "New message";
            /// <summary>
            /// FormChooseNew shows this one when both fields are empty, because it checks the
            /// number first.
            /// </summary>
            public const string NoNumber = "Please enter a number.";
            public const string NoText = "Please enter a text.";
            /// <summary>
            /// FormAbout puts the executing assembly's version after this word.
            /// </summary>
            public const string Version = "Version";
        }
    }
}
