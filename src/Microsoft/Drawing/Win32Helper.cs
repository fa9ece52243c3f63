using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Microsoft.Drawing
{
    /// <summary>
    /// Pixel formats of the platform's imaging library: bits per pixel in the second byte, kind
    /// flags above it.
    /// </summary>
    public enum PixelFormatID : int
    {
        PixelFormatIndexed = 0x00010000,
        PixelFormatGDI = 0x00020000,
        PixelFormatAlpha = 0x00040000,
        PixelFormatUndefined = 0,
        PixelFormat16bppRGB565 = 5 | (16 << 8) | PixelFormatGDI,
        PixelFormat24bppRGB = 8 | (24 << 8) | PixelFormatGDI,
        PixelFormat32bppRGB = 9 | (32 << 8) | PixelFormatGDI,
        PixelFormat32bppARGB = 10 | (32 << 8) | PixelFormatAlpha | PixelFormatGDI
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct ImageInfo
    {
        public Guid RawDataFormat;
        public PixelFormatID PixelFormat;
        public uint Width;
        public uint Height;
        public uint TileWidth;
        public uint TileHeight;
        public double Xdpi;
        public double Ydpi;
        public uint Flags;
    }

    public enum TernaryRasterOperations : uint
    {
        SRCCOPY = 0x00CC0020,
        SRCPAINT = 0x00EE0086,
        SRCAND = 0x008800C6,
        SRCINVERT = 0x00660046,
        BLACKNESS = 0x00000042,
        WHITENESS = 0x00FF0062
    }

    /// <summary>
    /// A corner of a gradient: its position and colour, each channel in 16 bits.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TRIVERTEX
    {
        public int x;
        public int y;
        public ushort Red;
        public ushort Green;
        public ushort Blue;
        public ushort Alpha;

        public TRIVERTEX(int x, int y, Color color)
        {
            this.x = x;
            this.y = y;
            Red = (ushort)(color.R << 8);
            Green = (ushort)(color.G << 8);
            Blue = (ushort)(color.B << 8);
            Alpha = (ushort)(color.A << 8);
        }
    }

    /// <summary>
    /// A rectangle of a gradient, named by the indexes of its two corner vertices.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GRADIENT_RECT
    {
        public uint UpperLeft;
        public uint LowerRight;

        public GRADIENT_RECT(uint upperLeft, uint lowerRight)
        {
            UpperLeft = upperLeft;
            LowerRight = lowerRight;
        }
    }

    public class Win32Helper
    {
        /// <summary>
        /// dwMode 0 runs the gradient left to right, 1 top to bottom (FillDirection's values).
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern bool GradientFill(IntPtr hdc, TRIVERTEX[] pVertex, uint dwNumVertex,
            GRADIENT_RECT[] pMesh, uint dwNumMesh, uint dwMode);
    }

    public static class GraphicsExtension
    {
        public static bool FillGradientRectangle(this Graphics gr, Rectangle rc, Color startColor, Color endColor, FillDirection fillDir)
        {
            return GradientFill.Fill(gr, rc, startColor, endColor, fillDir);
        }
    }
}
