// Stands in for kernel32's global memory calls (GlobalAlloc, GlobalLock, GlobalSize, GlobalUnlock,
// GlobalFree), which these machines lack. Blocks are fixed: the handle is the block's address.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Win32
{
    public static class Kernel32
    {
        private static readonly Dictionary<IntPtr, int> blockSizes = new Dictionary<IntPtr, int>();

        public static IntPtr GlobalAlloc(int size)
        {
            IntPtr block = Marshal.AllocHGlobal(size);
            lock (blockSizes) blockSizes[block] = size;
            return block;
        }

        public static IntPtr GlobalLock(IntPtr hMem)
        {
            lock (blockSizes) return blockSizes.ContainsKey(hMem) ? hMem : IntPtr.Zero;
        }

        public static UIntPtr GlobalSize(IntPtr hMem)
        {
            lock (blockSizes) return blockSizes.TryGetValue(hMem, out int size) ? (UIntPtr)size : UIntPtr.Zero;
        }

        // Fixed blocks keep no lock count, so there is never a lock left to report.
        public static bool GlobalUnlock(IntPtr hMem)
        {
            return false;
        }

        // Returns zero when freed, the handle itself when it is no block.
        public static IntPtr GlobalFree(IntPtr hMem)
        {
            lock (blockSizes)
            {
                if (!blockSizes.Remove(hMem)) return hMem;
            }
            Marshal.FreeHGlobal(hMem);
            return IntPtr.Zero;
        }
    }
}
