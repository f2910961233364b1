/*
 * Combinable lock flags (read, write, caller buffer) passed as LockBits' uint flags.
 */
using System;

namespace SmartUIFramework.Imaging.Native
{
    [Flags]
    public enum ImageLockMode
    {
        ImageLockModeRead = 0x0001,
        ImageLockModeWrite = 0x0002,
        ImageLockModeUserInputBuf = 0x0004
    }
}
