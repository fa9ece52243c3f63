/*
 * Declares blittable structs, byte-sized enums and a COM interface so that managed code can call
 * native image and alpha-blend APIs directly. The structs use sequential layout so that their
 * fields reach native code in declared order. IImage is imported by its GUID as an IUnknown-based
 * interface, and each of its methods returns a uint status code instead of throwing.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Microsoft.Drawing
{
    /// <summary>
    /// The four byte fields are in the same order as the Win32 BLENDFUNCTION structure; the enums
    /// below supply the values for each field.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BlendFunction
    {
        public byte BlendOp;
        public byte BlendFlags;
        public byte SourceConstantAlpha;
        public byte AlphaFormat;
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct BitmapData
    {
        public UInt32 Width;
        public UInt32 Height;
        public Int32 Stride;
        public PixelFormatID PixelFormat;
        /// <summary>
        /// Scan0 points at the first scan line, and each next line starts Stride bytes after the
        /// previous one.
        /// </summary>
        public IntPtr Scan0;
        public IntPtr Reserved;
    }

    public enum BlendOperation : byte
    {
        AC_SRC_OVER = 0x00
    }


    public enum BlendFlags : byte
    {
        Zero = 0x00
    }

    public enum SourceConstantAlpha : byte
    {
        Transparent = 0,
        Opaque = 255
    } ;


    public enum AlphaFormat : byte
    {
        AC_SRC_ALPHA = 0x01
    } ;

    public enum InterpolationHint
    {
        InterpolationHintDefault = 0,
        InterpolationHintNearestNeighbor,
        InterpolationHintBilinear,
        InterpolationHintAveraging,
        InterpolationHintBicubic
    }

    public enum BufferDisposalFlag
    {
        BufferDisposalFlagNone = 0,
        BufferDisposalFlagGlobalFree,
        BufferDisposalFlagCoTaskMemFree,
        BufferDisposalFlagUnmapView
    }

    /// <summary>
    /// COM resolves these methods by vtable slot, so their declared order must not change and no
    /// member can be inserted between them.
    /// </summary>
    [ComImport]
    [Guid("327ABDA9-072B-11D3-9D7B-0000F81EF32E")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface IImage
    {
        uint GetPhysicalDimension(out System.Drawing.Size size);
        uint GetImageInfo(out ImageInfo info);
        uint SetImageFlags(uint flags);
        uint Draw(IntPtr hdc, ref System.Drawing.Rectangle dstRect, IntPtr NULL);
        uint PushIntoSink();
        uint GetThumbnail(uint thumbWidth, uint thumbHeight, out IImage thumbImage);
    }

    public enum FillDirection
    {
        LeftToRight,
        TopToBottom
    }
}
