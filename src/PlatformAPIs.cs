using System;
using System.Runtime.InteropServices;

namespace GWatch
{
    /// <summary>
    /// BLENDFUNCTION of AlphaBlend: the operation, flags, the constant alpha of the source and
    /// the alpha format.
    /// </summary>
    public struct BlendFunction
    {
        public byte BlendOp;
        public byte BlendFlags;
        public byte SourceConstantAlpha;
        public byte AlphaFormat;
    }

    public class PlatformAPIs
    {
        [DllImport("coredll.dll", EntryPoint = "AlphaBlend", SetLastError = true)]
        public static extern bool AlphaBlend(IntPtr hdcDest, int xDest, int yDest, int cxDest, int cyDest,
            IntPtr hdcSrc, int xSrc, int ySrc, int cxSrc, int cySrc, BlendFunction blendFunction);
    }
}
