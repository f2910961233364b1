using System.Runtime.InteropServices;

namespace SmartUIFramework.Imaging.Native
{
    /// <summary>
    /// A corner of a GradientFill rectangle with its colour (16 bits a channel).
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
    }
}
