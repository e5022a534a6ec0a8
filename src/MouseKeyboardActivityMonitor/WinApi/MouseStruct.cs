/*
 * Maps mouse event data onto fixed byte offsets: a position, a 16-bit data word and a timestamp.
 */
using System.Drawing;
using System.Runtime.InteropServices;

namespace MouseKeyboardActivityMonitor.WinApi
{
    [StructLayout(LayoutKind.Explicit)]
    internal struct MouseStruct
    {
        [FieldOffset(0)]
        public Point Point;

        [FieldOffset(10)]
        public short MouseData;

        [FieldOffset(16)]
        public int Timestamp;
    }
}
