namespace Slide2Send
{
    /// <summary>
    /// The screens' colours, as hex strings "#RRGGBB".
    /// </summary>
    public class Colorsettings
    {
        public static string SelectedItemColor = "#9BC2E6";
        public static string ListBackgroundColor = "#FFFFFF";
        public static string ListFontColor = "#000000";
        public static string FormColor = "#F0F0F0";
    }
}
