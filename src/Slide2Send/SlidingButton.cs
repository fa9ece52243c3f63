/*
 * A slide-to-choose control. A handle image rests centered, the user drags it, and reaching either
 * edge raises ButtonLeftOrRightChanged, with Right true at the right edge and false at the left.
 * Mouse down starts a drag only inside the handle's resting rectangle. Mouse move shifts the
 * handle by the pointer delta, clamped to the control. Mouse up slides the handle back to center
 * in 8-pixel steps, repainting after each step. OnPaint composes everything in a cached offscreen
 * bitmap: the handle, a left area in Colorleft with the red image and Textleft, and a right area
 * in Colorright with the green image and Textright, each text shrunk to fit.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
namespace Slide2Send
{
    public class SlidingButton : System.Windows.Forms.UserControl
    {
        #region Member variables
        /// <summary>
        /// True only between a mouse down inside the resting handle and a mouse up or an edge being
        /// reached.
        /// </summary>
        bool buttonclicked=false;
        /// <summary>
        /// X of the handle's resting, centered position.
        /// </summary>
        int buttonleft;
        /// <summary>
        /// Current handle rectangle. MoveButton and MouseUp change it, and OnPaint draws it.
        /// </summary>
        Rectangle button;
        Bitmap m_bmpOffscreen;
        /// <summary>
        /// Resting handle rectangle, used only for the mouse-down hit test. It never moves.
        /// </summary>
        Rectangle buttonrect;
        /// <summary>
        /// Pointer position at the last handled event, used to turn each move into a delta.
        /// </summary>
        Point lastClick;
        /// <summary>
        /// Both limits are set in the constructor to 0 and the control width.
        /// </summary>
        int leftLimit = -1;
        int rightLimit = -1;
        Bitmap sliderimage;
        Image imageforred;
        Image imageforgreen;
        Image imageforbutton;
        string textleft=string.Empty;
        string textright = string.Empty;
        Color colorleft=Color.Red;
        Color colorright=Color.Green;
        #endregion
        public delegate void ButtonLeftOrRightHandler(object sender, ButtonLeftOrRightEventArgs e);
        public event ButtonLeftOrRightHandler ButtonLeftOrRightChanged;
        
        #region Constructor
        public SlidingButton()
        {
            // Runs first, so the constructor's Width and Height replace the designer size of
            // 150×29.
            InitializeComponent();
            this.Width = ResizeServices.Width;
            this.Height=(ResizeServices.ScreenIsVga)?65:36;
            // The handle is 85 pixels wide on VGA and 50 otherwise. For example, a 240-pixel
            // client width gives a resting X of (240 - 50) / 2 = 95.
            this.buttonleft=(this.ClientSize.Width-((ResizeServices.ScreenIsVga)?85:50))/2;
            this.buttonrect = new Rectangle(this.buttonleft, 0, (ResizeServices.ScreenIsVga)?85:50, Height);
            this.button = buttonrect;
            this.leftLimit = 0;
            this.rightLimit = Width;
            string path = System.Reflection.Assembly.GetExecutingAssembly().Location;
            path=System.IO.Path.GetDirectoryName(path);
            // The images are loaded from a UI folder beside the executing assembly. They are
            // disposed in Dispose.
            sliderimage = new Bitmap(System.IO.Path.Combine(path,"UI/slider-vga.png"));
            imageforred=new Bitmap(System.IO.Path.Combine(path,"UI/red.png"));
            imageforgreen =new Bitmap(System.IO.Path.Combine(path, "UI/green.png"));
        }

        #endregion
        #region Properties

        public Image Imageforbutton
        {
            get { return imageforbutton; }
            set { imageforbutton = value; }
        }

        public string Textleft
        {
            get { return textleft; }
            set { textleft = value; }
        }

        public string Textright
        {
            get { return textright; }
            set { textright = value; }
        }

        public Color Colorleft
        {
            get { return colorleft; }
            set { colorleft = value; }
        }

        public Color Colorright
        {
            get { return colorright; }
            set { colorright = value; }
        }
        #endregion

        #region Button movement
        /// <summary>
        /// Shifts the handle by the pointer's movement since the last event and clamps it inside
        /// the limits. For example, with the handle at 95, the last pointer X at 100 and the new
        /// pointer X at 130, the handle moves to 125. A new X of 300 in a 240-wide control with a
        /// 50-wide handle is clamped to 190. Updating lastClick makes the next move relative to
        /// this one.
        /// </summary>
        private void MoveButton(int x)
        {
            int distance = x - this.lastClick.X;
            int newX = this.button.X + distance;
            if (newX <= this.leftLimit)
            {
                newX = this.leftLimit;
            }
            if ((newX + this.button.Width) >= this.rightLimit)
            {
                newX = this.rightLimit - this.button.Width;
            }
            this.button = new Rectangle(newX, this.button.Y, this.button.Width, this.button.Height);
            this.lastClick.X = x;
            this.Invalidate();

        }
        #endregion
        #region Events triggered to button

        private void SlidingButton_MouseMove(object sender, MouseEventArgs e)
        {
            if (buttonclicked)
            {
                MoveButton(e.X);
                // Clamping in MoveButton stops the handle exactly at the edge, so these tests
                // detect that a limit was reached.
                if (button.X + button.Width >= this.Width)
                {
                    this.OnButtonLeftOrRightChanged(new ButtonLeftOrRightEventArgs(true));
                    // Ends the drag so further moves are ignored, and puts the handle back at
                    // rest. MouseUp then has nothing left to slide.
                    buttonclicked = false;
                    button.X = this.buttonleft;
                    return;
                }
                if (button.Left <= 0)
                {
                    this.OnButtonLeftOrRightChanged(new ButtonLeftOrRightEventArgs(false));
                    buttonclicked = false;
                    button.X = this.buttonleft;
                    return;
                }
               
            }
        }

        private void SlidingButton_MouseDown(object sender, MouseEventArgs e)
        {
            this.lastClick = new Point(e.X, e.Y);
            // The hit test uses the resting rectangle, not the handle's current position.
            if (this.buttonrect.Contains(this.lastClick))
            {
                this.buttonclicked = true;
            }

        }
        private void SlidingButton_MouseUp(object sender, MouseEventArgs e)
        {
            this.buttonclicked = false;
            // Steps the handle toward center 8 pixels at a time, repainting synchronously after
            // each step. The loop stops once the handle passes center, so it can end up to 7
            // pixels off. For example, a handle at 0 stops at 96 when the resting X is 95.
            if (button.Left < buttonleft)
            {
                while (button.Left < buttonleft)
                {
                    button.X += 8;
                    this.Refresh();
                }
            }
            else
            {
                while (button.Left > buttonleft)
                {
                    button.X -= 8;
                    this.Refresh();
                }
            }
        }
        #endregion

        #region Drawing events
        protected override void OnPaint(PaintEventArgs e)
        {
            // Created once, at the client size of the first paint, and reused for later paints.
            if (m_bmpOffscreen == null)
                m_bmpOffscreen = new Bitmap(this.ClientSize.Width, this.ClientSize.Height);

            Graphics gxOff = Graphics.FromImage(m_bmpOffscreen);
            // Clearing here replaces the background erase that OnPaintBackground skips.
            gxOff.Clear(this.BackColor);
            //draw slider
            using (Pen pen = new Pen(Color.Black)) gxOff.DrawRectangle(pen, button);
            DrawButtonImage(gxOff, button);
            // The left area spans from 0 to the handle's left edge, so it grows as the handle
            // moves right.
            using (SolidBrush brush = new SolidBrush(colorleft)) gxOff.FillRectangle(brush, new Rectangle(0, 0, button.X, button.Height));
            using (ImageAttributes ia = new ImageAttributes())
                gxOff.DrawImage(imageforred,new Rectangle(0,0,button.X,button.Height),0,0,imageforred.Width,imageforred.Height,GraphicsUnit.Pixel,ia);
            // The left text is fitted to the whole client rectangle and drawn from x 0.
            this.DrawLetter(textleft, gxOff, this.ClientRectangle);
            // The right area starts at the handle's right edge.
            using (SolidBrush brush = new SolidBrush(colorright)) gxOff.FillRectangle(brush,new Rectangle(button.X+button.Width,0,this.ClientRectangle.Width-button.X,button.Height));
            gxOff.DrawImage(imageforgreen,new Rectangle(button.X+button.Width ,0,ClientRectangle.Width-button.X,button.Height),new Rectangle(0,0,imageforgreen.Width,imageforgreen.Height),GraphicsUnit.Pixel);
            // The box is as wide as the right text at the control's font and as tall as the
            // control. The text therefore shrinks only if it is taller than the control.
            Font f=FindBestFitFont(gxOff,textright,this.Font, new Rectangle(this.ClientRectangle.Right-Convert.ToInt32(e.Graphics.MeasureString(textright,this.Font).Width), 0, Convert.ToInt32(e.Graphics.MeasureString(textright, this.Font).Width), this.ClientRectangle.Height).Size);
            // Right-aligns the text using its width at the fitted font.
            DrawLetter(textright, gxOff, new Rectangle(this.ClientRectangle.Right - Convert.ToInt32(e.Graphics.MeasureString(textright, f).Width), 0, Convert.ToInt32(e.Graphics.MeasureString(textright, f).Width), this.ClientRectangle.Height));
            // Disposes the font only if FindBestFitFont created a new one.
            if (f != this.Font) f.Dispose();
            // Copies the finished frame to the screen in one draw.
            e.Graphics.DrawImage(m_bmpOffscreen, 0, 0);
            gxOff.Dispose();
 
            base.OnPaint(e);


        }
        private void DrawButtonImage(Graphics gxOff, Rectangle area)
        {
            gxOff.DrawImage(this.sliderimage, area, new Rectangle(0, 0, sliderimage.Width, sliderimage.Height), GraphicsUnit.Pixel);
        }
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            //so it won't flicker

        }
        #endregion
        #region Button click event
        
        protected virtual void OnButtonLeftOrRightChanged(ButtonLeftOrRightEventArgs e)
        {
            // Raised from MouseMove when the handle reaches either edge.
            ButtonLeftOrRightChanged(this,e);
            
        }
        #endregion
        #region Arrow creation

        /// <summary>
        /// Draws and fills a seven-point arrow, with a shaft one third of the area's height and a
        /// head one third of its width. For a right arrow in an area at the origin, 60 wide and 30
        /// tall, the points are (10,10), (40,10), (40,0), (60,15), (40,30), (40,20) and (10,20).
        /// The left arrow mirrors this from the right edge.
        /// </summary>
        public static void DrawArrow(Graphics graphics,Pen pen, Rectangle area, bool right)
        {
            // Integer division. Example: a 30×60 area gives height 10, headWidth 20 and headStart 40.
            int height = area.Height / 3;
            int headWidth = area.Width / 3;
            int headStart = area.Width - headWidth;
            Point[] points = new Point[7];
            if (right)
            {
                points[0] = new Point(area.Left + 10, area.Top + height);
                points[1] = new Point(area.Left + headStart, area.Top + height);
                points[2] = new Point(area.Left + headStart, area.Top);
                points[3] = new Point(area.Right, area.Top + (area.Height / 2));
                points[4] = new Point(area.Left + headStart, area.Bottom);
                points[5] = new Point(area.Left + headStart, area.Bottom - height);
                points[6] = new Point(area.Left + 10, area.Bottom - height);
            }
            else
            {
                points[0] = new Point(area.Right - 10, area.Top + height);
                points[1] = new Point(area.Right - headStart, area.Top + height);
                points[2] = new Point(area.Right - headStart, area.Top);
                points[3] = new Point(area.Left, area.Top + (area.Height / 2));
                points[4] = new Point(area.Right - headStart, area.Bottom);
                points[5] = new Point(area.Right - headStart, area.Bottom - height);
                points[6] = new Point(area.Right - 10, area.Bottom - height);
            }
            graphics.DrawPolygon(pen, points);
            graphics.FillPolygon(new SolidBrush(pen.Color), points);

        }
        #endregion

        #region Text Drawing
        /// <summary>
        /// Fits the font to the rectangle's size and draws black text at the rectangle's left edge
        /// and y 0.
        /// </summary>
        private void DrawLetter(string letter, Graphics g, Rectangle rect)
        {
            Font f = FindBestFitFont(g, letter, Font, rect.Size);
            using (SolidBrush brush = new SolidBrush(Color.Black)) g.DrawString(letter, f, brush, rect.Left, 0);
            if (f != Font) f.Dispose();
        }
        /// <summary>
        /// Shrinks the font by 10% per step until the measured text fits both dimensions. For
        /// example, 10 points becomes 9, then 8.1. The font passed in is returned unchanged if it
        /// already fits.
        /// </summary>
        private Font FindBestFitFont(Graphics g, string text, Font font, Size proposedSize)
        {
            Font givenFont = font;
            while (true)
            {
                // Compute actual size, shrink if needed
                SizeF size = g.MeasureString(text, font);
                if (size.Height <= proposedSize.Height && size.Width <= proposedSize.Width)
                {
                    break;
                }
                // Try a smaller font (90% of old size)
                Font oldFont = font;
                font = new Font(font.Name, (float)(font.Size * 0.9), font.Style);
                // Each intermediate font is disposed; the font passed in stays with the caller.
                if (oldFont != givenFont) oldFont.Dispose();
            }
            return font;
        }
        #endregion
        #region Clean up
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            // Releases the three images loaded in the constructor and the offscreen bitmap, if one
            // was created.
            if (disposing)
            {
                sliderimage.Dispose();
                imageforred.Dispose();
                imageforgreen.Dispose();
                if (m_bmpOffscreen != null) m_bmpOffscreen.Dispose();
            }
            base.Dispose(disposing);

        }
        #endregion


        #region Designer generated
        private System.ComponentModel.IContainer components;
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SlidingButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "SlidingButton";
            this.Size = new System.Drawing.Size(150, 29);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.SlidingButton_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SlidingButton_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.SlidingButton_MouseUp);
            this.ResumeLayout(false);

        }

        #endregion
    }

}
