/*
 * Draws a scrollable list of IKListItem rows and turns touch input into one of three gestures. On
 * mouse down it records the point and the scroll offset. A mostly vertical move past a quarter of
 * a row height becomes a drag, which shifts offset between 0 and MaxOffset. On mouse up without a
 * drag, a horizontal move past a third of the width raises a slide event, and any shorter move
 * selects the item under the press point. Items get their Bounds from ItemBounds, so the shared
 * offset moves every item at once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace KenComponents
{
}

namespace Slide2Send
{
    /// <summary>
    /// A list of items laid out by their XIndex (column) and YIndex (row), each row ItemHeight
    /// high. A tap selects the item under it; a horizontal slide over a third of the width raises
    /// a slide event instead; a vertical drag scrolls.
    /// </summary>
    public class KListControl : UserControl
    {
        /// <summary>
        /// Rows ask the control for their place, and the control asks them to paint themselves in
        /// Render.
        /// </summary>
        public interface IKListItem
        {
            string Text { get; }
            object Value { get; }
            Rectangle Bounds { get; }
            bool Selected { get; set; }
            Color SelectedItemColor { get; set; }
            void Render(Graphics g, Rectangle bounds);
        }

        public delegate void SlideLeftToRightHandler(object sender, EventArgs e);
        public delegate void SlideRightToLeftHandler(object sender, EventArgs e);
        public event EventHandler SelectedItemChanged;
        public event SlideLeftToRightHandler SlideLeftToRightChanged;
        public event SlideRightToLeftHandler SlideRightToLeftChanged;

        private List<IKListItem> items = new List<IKListItem>();
        private IKListItem selectedItem;
        private int itemHeight = 40;
        /// <summary>
        /// Pixels scrolled from the top. It is kept within 0 to MaxOffset by ScrollTo and by
        /// dragging, and reset to 0 by Clear.
        /// </summary>
        private int offset;
        /// <summary>
        /// The offset at mouse down. A drag scrolls by the distance moved from this point, not step
        /// by step.
        /// </summary>
        private int offsetAtDown;
        private Point mouseDown;
        /// <summary>
        /// Set only between mouse down and mouse up. A mouse up without a matching press raises no
        /// gesture.
        /// </summary>
        private bool pressed;
        private bool dragging;

        public KListControl()
        {
            DoubleBuffered = true;
        }

        public int ItemHeight
        {
            get { return itemHeight; }
            set
            {
                // Bounds are computed from itemHeight on every call, so a change re-lays out all
                // rows without touching them.
                itemHeight = value;
                Invalidate();
            }
        }

        public IKListItem SelectedItem
        {
            get { return selectedItem; }
        }

        public void AddItem(IKListItem item)
        {
            items.Add(item);
            Invalidate();
        }

        public void Clear()
        {
            items.Clear();
            selectedItem = null;
            offset = 0;
            Invalidate();
        }

        public List<IKListItem> GetItems()
        {
            // A copy is returned, so callers cannot add or remove rows behind the control's back.
            return new List<IKListItem>(items);
        }

        /// <summary>
        /// Scrolls the given row to the top, as far as the list reaches.
        /// </summary>
        public void ScrollTo(int yIndex)
        {
            // Row index times height, capped at the farthest scroll. For example, rows of 40 and
            // yIndex 3 ask for 120, but with a MaxOffset of 106 the list stops at 106.
            offset = Math.Max(0, Math.Min(yIndex * itemHeight, MaxOffset()));
            Invalidate();
        }

        internal Rectangle ItemBounds(int xIndex, int yIndex)
        {
            // Column xIndex is one full width to the right, so only column 0 lies within the
            // visible area.
            return new Rectangle(xIndex * Width, yIndex * itemHeight - offset, Width, itemHeight);
        }

        /// <summary>
        /// Adding offset back gives each item's unscrolled bottom. For example, 10 rows of 40 end
        /// at 400, and in a 294-pixel-high control the list can scroll 106 pixels. A shorter list
        /// gives 0.
        /// </summary>
        private int MaxOffset()
        {
            int bottom = 0;
            foreach (IKListItem item in items)
                bottom = Math.Max(bottom, item.Bounds.Bottom + offset);
            return Math.Max(0, bottom - ClientSize.Height);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            foreach (IKListItem item in items)
            {
                // Only rows that overlap the visible area are rendered.
                if (item.Bounds.IntersectsWith(ClientRectangle))
                    item.Render(e.Graphics, item.Bounds);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            pressed = true;
            dragging = false;
            mouseDown = e.Location;
            offsetAtDown = offset;
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            int dy = e.Y - mouseDown.Y;
            // A drag starts after more than a quarter of a row vertically, and only while the
            // vertical move exceeds the horizontal one. With rows of 40 that is 11 pixels or more,
            // so horizontal slides stay slides.
            if (pressed && !dragging && Math.Abs(dy) > itemHeight / 4 && Math.Abs(dy) > Math.Abs(e.X - mouseDown.X))
                dragging = true;
            if (dragging)
            {
                // Moving the finger down lowers the offset, which shows earlier rows. The result
                // is kept within 0 and MaxOffset.
                offset = Math.Max(0, Math.Min(offsetAtDown - dy, MaxOffset()));
                Invalidate();
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            int dx = e.X - mouseDown.X;
            if (pressed && !dragging)
            {
                // The slide threshold is a third of the width: on a 240-pixel control, more than
                // 80 pixels.
                if (dx > Width / 3)
                {
                    if (SlideLeftToRightChanged != null)
                        SlideLeftToRightChanged(this, EventArgs.Empty);
                }
                else if (dx < -Width / 3)
                {
                    if (SlideRightToLeftChanged != null)
                        SlideRightToLeftChanged(this, EventArgs.Empty);
                }
                else
                {
                    // The hit test uses the press point, not the release point. A tap on empty
                    // space finds null and changes nothing.
                    Select(items.Find(item => item.Bounds.Contains(mouseDown)));
                }
            }
            pressed = false;
            dragging = false;
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Selecting the item that is already selected still raises SelectedItemChanged, so every
        /// tap reaches the handlers.
        /// </summary>
        private void Select(IKListItem item)
        {
            if (item == null)
                return;
            if (selectedItem != null)
                selectedItem.Selected = false;
            selectedItem = item;
            item.Selected = true;
            if (SelectedItemChanged != null)
                SelectedItemChanged(this, EventArgs.Empty);
            Invalidate();
        }
    }
}
