/*
 * A native width and height pair, laid out in field order for interop.
 */
using System.Runtime.InteropServices;

namespace SmartUIFramework.Imaging.Native
{
    [StructLayout(LayoutKind.Sequential)]
    public struct SIZE
    {
        public int Width;
        public int Height;
    }
}
