/*
 * Shows the letters A to Z as a grid of square cells and lets the user pick one with a tap.
 * Startup builds the cells once, and OnPaint draws every cell with its letter centred. OnMouseDown
 * records where the press started, and OnMouseUp treats a short release near that point as a tap
 * on the cell under it. After a pick, the form highlights the cell, stores the letter on FormMain
 * and calls Pop(1) on FormMain.fs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Drawing;

namespace Slide2Send
{
   public class FormAbc:Slide2SendForm
   {
       /// <summary>
       /// Filled in Startup, so OnPaint and OnMouseUp need Startup to have run first.
       /// </summary>
       private List<LetterPos> letters;
       private int m_itemWidth;
       private int m_itemHeight;

       private LetterPos m_selected = null;
       private Point m_selectedIndex = new Point(-1, -1);

       private Point m_velocity = new Point(0, 0);
       private Point m_mouseDown = new Point(-1, -1);
       private Point m_mousePrev = new Point(-1, -1);

       /// <summary>
       /// Lays the 26 letters out five to a row, giving six rows with Z alone on the last. For
       /// example, on a non-VGA screen G is the seventh letter and lands at column 1, row 1, which
       /// is the rectangle (48, 48, 48, 48).
       /// </summary>
       protected override void Startup()
        {
            letters = new List<LetterPos>();

            // VGA and WVGA screens get 96-pixel cells and other screens get 48-pixel cells, so the
            // grid covers about the same share of the display.
            m_itemWidth = ResizeServices.ScreenIsVga ? 96 : 48;
            m_itemHeight = m_itemWidth;

            char a = "A".ToCharArray()[0];
            char z = "Z".ToCharArray()[0];

            int width = 0;
            int height = 0;
            for (char c = a; c <= z; c++)
            {
                var letter = c.ToString();
                // The row offset uses the item width, which works only because the cells are
                // square.
                var rec = new Rectangle(width * (m_itemWidth), height * (m_itemWidth), m_itemWidth, m_itemHeight);

                letters.Add(new LetterPos(letter, rec));

                width++;
                // After the fifth column the column counter wraps to 0 and the row counter grows.
                if (width > 4)
                {
                    height++;
                    width = 0;
                }
            }
        }

       protected override void OnPaint(PaintEventArgs e)
        {
            foreach (var l in letters)
            {
                var letter = l.Letter;
                using (var pen = new Pen(Color.Black)) e.Graphics.DrawRectangle(pen, l.Rectangle);
                var stringformat = new StringFormat();
                stringformat.Alignment = StringAlignment.Center;
                stringformat.LineAlignment = StringAlignment.Center;
                using (var brush = new SolidBrush(Color.Black)) e.Graphics.DrawString(letter, Font, brush, l.Rectangle, stringformat);
                stringformat.Dispose();
            }
        }

        public override void InitializeComponent()
        {
            SuspendLayout();
            
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(240, 294);
            WindowState = FormWindowState.Maximized;
            Name = "FormAbc";
            ResumeLayout(false);
        }

       /// <summary>
       /// The release counts as a tap only if it is less than one cell width and one cell height
       /// from the press point. The cell is looked up from the press point, not the release point.
       /// When no cell holds that point, Find returns null and nothing further happens. When the
       /// release is not a tap, m_selected keeps any earlier pick and that pick is handled again.
       /// </summary>
       protected override void OnMouseUp(MouseEventArgs e)
        {
            bool closeToX = Math.Abs(e.X - m_mouseDown.X) < m_itemWidth;
            bool closeToY = Math.Abs(e.Y - m_mouseDown.Y) < m_itemHeight;

            if (closeToX && closeToY)
            {
                m_selected = letters.Find(lp => lp.Rectangle.Contains(m_mouseDown));
            }

            if (m_selected != null)
            {
                var col = SettingsService.HexStringToColor(Colorsettings.SelectedItemColor);
                // The cell is painted straight onto the screen with a gradient, outside OnPaint,
                // so the next repaint erases it.
                using (Graphics g = CreateGraphics()) g.FillGradientRectangle(m_selected.Rectangle, col, Color.LightBlue, FillDirection.LeftToRight);

                // The timer turns itself off at its first tick, two seconds later, and does
                // nothing else.
                var timer = new Timer();
                timer.Interval = (int)TimeSpan.FromSeconds(2).TotalMilliseconds;
                timer.Tick += new EventHandler(timer_Tick);
                timer.Enabled = true;

                FormMain.chosenletter = m_selected.Letter;
                FormMain.fs.Pop(1);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            m_mouseDown.X = e.X;
            m_mouseDown.Y = e.Y;
            // Point is a struct, so this copies the press position rather than sharing it.
            m_mousePrev = m_mouseDown;
        }


        /// <summary>
        /// Stops the timer that raised the event, so it ticks only once.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            ((Timer)sender).Enabled = false;
        }
    }

    /// <summary>
    /// Pairs a letter with the rectangle it is drawn in and hit-tested against; both are fixed once
    /// it is built.
    /// </summary>
    class LetterPos
    {
        private string letter;
        private Rectangle rectangle;
        public string Letter
        {
            get { return letter; }
        }

        public Rectangle Rectangle
        {
            get { return rectangle; }
        }

        public LetterPos(string letter, Rectangle rectangle)
        {
            this.letter = letter;
            this.rectangle = rectangle;
        }
    }
}
