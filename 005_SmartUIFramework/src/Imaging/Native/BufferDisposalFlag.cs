/*
 * Says which release routine, if any, frees a buffer; values run zero through three.
 */
namespace SmartUIFramework.Imaging.Native
{
    public enum BufferDisposalFlag
    {
        BufferDisposalFlagNone,
        BufferDisposalFlagGlobalFree,
        BufferDisposalFlagCoTaskMemFree,
        BufferDisposalFlagUnmapView,
    }
}
