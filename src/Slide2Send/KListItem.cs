/*
 * Draws one row of a KListControl: a background in the selected colour or the parent's colour, an
 * optional square image, and the text. Its place comes from the parent through ItemBounds on each
 * read, so scrolling needs no update here. A row whose value is an ISmsListItem splits its text
 * area in two and adds the message's ShortSubject in the lower half, in bold while the message is
 * unread.
 */
using System;
using System.Drawing;

namespace Slide2Send
{
    /// <summary>
    /// A row of a KListControl: its image, then its text. A message row (an ISmsListItem value)
    /// also shows the message's ShortSubject, in bold while the message is unread.
    /// </summary>
    public class KListItem : KListControl.IKListItem
    {
        private KListControl parent;
        private string text;
        private object value;
        private Image image;
        private Guid id;
        private bool selected;
        /// <summary>
        /// The colour is read from Colorsettings when the item is built. Later changes reach only
        /// rows made after them, or rows whose colour is set directly.
        /// </summary>
        private Color selectedItemColor = SettingsService.HexStringToColor(Colorsettings.SelectedItemColor);

        public KListItem(KListControl parent, string text, object value, Image image, Guid id)
        {
            this.parent = parent;
            this.text = text;
            this.value = value;
            this.image = image;
            this.id = id;
        }

        public int XIndex { get; set; }

        public int YIndex { get; set; }

        public string Text
        {
            get { return text; }
        }

        public object Value
        {
            get { return value; }
        }

        public Rectangle Bounds
        {
            get { return parent.ItemBounds(XIndex, YIndex); }
        }

        public bool Selected
        {
            get { return selected; }
            set { selected = value; }
        }

        public Color SelectedItemColor
        {
            get { return selectedItemColor; }
            set { selectedItemColor = value; }
        }

        public void Render(Graphics g, Rectangle bounds)
        {
            // The fill covers the whole row, so it paints over anything drawn in the row before.
            using (Brush back = new SolidBrush(selected ? selectedItemColor : parent.BackColor))
                g.FillRectangle(back, bounds);
            int x = bounds.X + 2;
            if (image != null)
            {
                // The image is a square 4 pixels smaller than the row's height. The text then
                // starts one full row height further right, leaving a 2-pixel gap.
                g.DrawImage(image, new Rectangle(x, bounds.Y + 2, bounds.Height - 4, bounds.Height - 4));
                x += bounds.Height;
            }
            ISmsListItem smsitem = value as ISmsListItem;
            Rectangle area = new Rectangle(x, bounds.Y + 2, bounds.Right - x - 2, bounds.Height - 4);
            // Bold applies to both lines of an unread message row. Plain rows are always regular.
            using (Font font = new Font(parent.Font, smsitem != null && !smsitem.Smsmessage.Read ? FontStyle.Bold : FontStyle.Regular))
            using (Brush fore = new SolidBrush(parent.ForeColor))
            using (Pen line = new Pen(parent.ForeColor))
            {
                if (smsitem != null)
                {
                    // With a row of 40 the area is 36 high, so each half is 18. The subject is
                    // drawn from y + 20 and the text fills the top 18.
                    area.Height /= 2;
                    g.DrawString(smsitem.Smsmessage.ShortSubject, font, fore, new RectangleF(area.X, area.Bottom, area.Width, area.Height));
                }
                g.DrawString(text, font, fore, area);
                // A one-pixel separator line is drawn along the row's bottom edge in the
                // foreground colour.
                g.DrawLine(line, bounds.Left, bounds.Bottom - 1, bounds.Right, bounds.Bottom - 1);
            }
        }
    }
}
