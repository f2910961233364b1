/*
 * Four-byte blend descriptor; field order and byte widths must match native layout.
 */
namespace SmartUIFramework.Imaging.Native
{
    public struct BlendFunction
    {
        public byte BlendOp;

        public byte BlendFlags;

        public byte SourceConstantAlpha;

        public byte AlphaFormat;
    }
}
