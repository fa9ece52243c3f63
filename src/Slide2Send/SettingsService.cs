using System;
using System.Drawing;

namespace Slide2Send
{
    public class SettingsService
    {
        /// <summary>
        /// "#RRGGBB" (the "#" may be left out) to an opaque colour.
        /// </summary>
        public static Color HexStringToColor(string hex)
        {
            int rgb = Convert.ToInt32(hex.TrimStart('#'), 16);
            return Color.FromArgb((rgb >> 16) & 0xFF, (rgb >> 8) & 0xFF, rgb & 0xFF);
        }
    }
}
