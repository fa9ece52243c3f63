/*
 * Wraps Windows CE native calls for reading the screen size, showing or hiding the taskbar,
 * full-screen mode and the input panel. Width and Height query the system metrics on each read, so
 * they follow screen rotation, and ScreenIsVga is built from Height. It also includes two drawing
 * helpers, one that shrinks a font until the text fits a size and one that stretches an image into
 * a new bitmap.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace Slide2Send
{
   public class ResizeServices
   {
        [DllImport("coredll.dll")]
        public static extern int GetSystemMetrics(int nIndex);

        [DllImport("coredll.dll")]
        public static extern IntPtr FindWindow(String className, String windowName);

        [DllImport("coredll.dll")]
        public static extern int ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("aygshell.dll")]
        public static extern uint SHFullScreen(IntPtr hwndRequester, uint dwState);


        [DllImport("coredll.dll")]
        public static extern bool SipShowIM(int dwFlag);

        [DllImport("coredll.dll", SetLastError = true)]
        public static extern IntPtr MoveWindow(IntPtr hwnd, int x, int y, int w, int l, int repaint);

        public const int QVGA_WIDTH = 240;
        public const int QVGA_HEIGHT = 320;
        public const int VGA_WIDTH = 480;
        public const int VGA_HEIGHT = 640;
        public const int WVGA_WIDTH = 480;
        public const int WVGA_HEIGHT = 800;

        public const uint SHFS_SHOWTASKBAR      = 0x0001;
        public const uint SHFS_HIDETASKBAR      = 0x0002;
        public const int SW_MINIMIZED          = 6;

        private const int SM_CXSCREEN = 0;
        private const int SM_CYSCREEN = 1;

        public static int Width
        {
            get { return GetSystemMetrics(SM_CXSCREEN); }
        }

        public static int Height
        {
            get { return GetSystemMetrics(SM_CYSCREEN); }
        }

        /// <summary>
        /// Checks only the height against 640 and 800. A 320-pixel-high QVGA screen gives false,
        /// and so does a VGA screen turned to landscape, where the height is 480.
        /// </summary>
        public static bool ScreenIsVga
        {
            get {return (Height == VGA_HEIGHT || Height == WVGA_HEIGHT);}
        }

        public static void ShowTaskBar()
        {
            // Looks up the taskbar window by its class name HHTaskBar, passing an empty window
            // name.
            IntPtr hwnd = FindWindow("HHTaskBar", String.Empty);
            // The constant's value of 1 is used here as the show command for ShowWindow.
            ShowWindow(hwnd, (int)SHFS_SHOWTASKBAR);
           
        }

        public static void HideTaskBar()
        {
            IntPtr hwnd = FindWindow("HHTaskBar", String.Empty);
            // A show command of 0 hides the window.
            ShowWindow(hwnd, 0);
        }
        /// <summary>
        /// Cuts the font size by 10 percent on each pass until the measured text fits both
        /// dimensions, so 10pt becomes 9pt and then 8.1pt. Each font replaced along the way is
        /// disposed, including the one passed in, so the caller must use only the returned font
        /// afterwards.
        /// </summary>
        public static Font FindBestFitFont(Graphics g, String text, Font font, Size proposedSize)
        {
            while(true)
            {
                SizeF size = g.MeasureString(text, font);

                if (size.Height <= proposedSize.Height && size.Width <= proposedSize.Width)
                {
                    return font;
                }
                
                var old = font;
                font = new Font(font.Name, (float)(font.Size * 0.9), font.Style);
                old.Dispose();
            }
        }

        /// <summary>
        /// Scales the whole source image to exactly nWidth by nHeight, ignoring its aspect ratio.
        /// The new bitmap belongs to the caller, who must dispose it.
        /// </summary>
        public static Bitmap ResizeBitmap(Image b, int nWidth, int nHeight)
        {
            Bitmap result = 
                new Bitmap(nWidth, nHeight, PixelFormat.Format32bppRgb);
            using (Graphics g = 
                Graphics.FromImage(result))
                g.DrawImage(b, 
                    new Rectangle(0, 0, nWidth, nHeight),
                    new Rectangle(0, 0, b.Width, b.Height),
                    GraphicsUnit.Pixel);
            return result;
        }
    }
}
