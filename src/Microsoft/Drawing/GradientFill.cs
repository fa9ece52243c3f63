using System;
using System.Drawing;

namespace Microsoft.Drawing
{
    /// <summary>
    /// Fills a rectangle with a gradient through the platform's GradientFill.
    /// </summary>
    public sealed class GradientFill
    {
        /// <summary>
        /// Draws a two-vertex gradient from the top-left corner to the bottom-right corner of rc.
        /// The native call's result is returned. The HDC is released before returning.
        /// </summary>
        public static bool Fill(Graphics gr, Rectangle rc, Color startColor, Color endColor, FillDirection fillDir)
        {
            // GDI+ doesn't support this, so we use the underlying platform...
            TRIVERTEX[] tva = new TRIVERTEX[2];
            tva[0] = new TRIVERTEX(rc.X, rc.Y, startColor);
            tva[1] = new TRIVERTEX(rc.Right, rc.Bottom, endColor);
            // One rectangle spanning vertex 0 to vertex 1.
            GRADIENT_RECT[] gra = new GRADIENT_RECT[] { new GRADIENT_RECT(0, 1) };
            IntPtr hDC = gr.GetHdc();
            bool b = Win32Helper.GradientFill(hDC, tva, (uint)tva.Length,
               gra, (uint)gra.Length, (uint)fillDir);
            gr.ReleaseHdc(hDC);
            return b;
        }
    }
}
