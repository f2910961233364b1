using System.Runtime.InteropServices;

namespace SmartUIFramework.Imaging.Native
{
    /// <summary>
    /// The indexes of the upper left and lower right TRIVERTEX of a GradientFill rectangle.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GRADIENT_RECT
    {
        public uint UpperLeft;
        public uint LowerRight;
    }
}
