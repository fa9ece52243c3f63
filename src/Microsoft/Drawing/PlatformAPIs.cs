using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace Microsoft.Drawing
{
    /// <summary>
    /// Native drawing calls of the platform.
    /// </summary>
    public class PlatformAPIs
    {
        [DllImport("coredll.dll")]
        public static extern int AlphaBlend(IntPtr hdcDest, int xDest, int yDest, int cxDest, int cyDest, IntPtr hdcSrc,
            int xSrc, int ySrc, int cxSrc, int cySrc, BlendFunction blendFunction);

        [DllImport("coredll.dll")]
        public static extern bool BitBlt(
            IntPtr hObject,
            int nXDest,
            int nYDest,
            int nWidth,
            int nHeight,
            IntPtr hObjSource,
            int nXSrc,
            int nYSrc,
            TernaryRasterOperations dwRop);

        /// <summary>
        /// Blends the whole image onto gx at (x, y) with constant alpha transp, where 0 is
        /// transparent and 255 is opaque. Both DCs are released after the call.
        /// </summary>
        public static void DrawAlpha(Graphics gx, Bitmap image, byte transp, int x, int y)
        {
            using (Graphics gImg = Graphics.FromImage(image))
            {
                //call to unmanaged code

                //create a device context we can copy to
                IntPtr dc1 = gx.GetHdc();
                //get a DC for the source image
                IntPtr dc2 = gImg.GetHdc();
                BlendFunction blend = new BlendFunction();
                blend.BlendOp = 0; //BlendOperation.AC_SRC_OVER Only supported value in theis version
                blend.BlendFlags = 0; //Must be zero according to MS
                blend.SourceConstantAlpha = transp; //Alpha value 0 = transperant 255 = opaque
                // 0 means per-pixel alpha is not used; only SourceConstantAlpha applies.
                blend.AlphaFormat = 0;
                AlphaBlend(dc1, x, y, image.Width, image.Height, dc2, 0, 0, image.Width, image.Height, blend);

                //release the device context resources
                gx.ReleaseHdc(dc1);
                gImg.ReleaseHdc(dc2);
            }
        }
    }
}
