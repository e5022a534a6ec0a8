/*
 * Names the Windows message codes for mouse and keyboard input as int constants, shared within
 * this assembly.
 */
namespace MouseKeyboardActivityMonitor.WinApi
{
    internal static class Messages
    {
        public const int WM_MOUSEMOVE = 0x200;
        /// <summary>
        /// Each button takes three consecutive codes for down, up and double-click: left
        /// 0x201–0x203, right 0x204–0x206, middle 0x207–0x209.
        /// </summary>
        public const int WM_LBUTTONDOWN = 0x201;
        public const int WM_RBUTTONDOWN = 0x204;
        public const int WM_MBUTTONDOWN = 0x207;
        public const int WM_LBUTTONUP = 0x202;
        public const int WM_RBUTTONUP = 0x205;
        public const int WM_MBUTTONUP = 0x208;
        public const int WM_LBUTTONDBLCLK = 0x203;
        public const int WM_RBUTTONDBLCLK = 0x206;
        public const int WM_MBUTTONDBLCLK = 0x209;
        public const int WM_MOUSEWHEEL = 0x020A;
        public const int WM_XBUTTONDOWN = 0x020B;
        public const int WM_XBUTTONUP = 0x020C;
        public const int WM_XBUTTONDBLCLK = 0x020D;

        public const int WM_KEYDOWN = 0x100;
        public const int WM_KEYUP = 0x101;
        /// <summary>
        /// The SYS variants are sent for keys pressed with Alt held, or for F10.
        /// </summary>
        public const int WM_SYSKEYDOWN = 0x104;
        public const int WM_SYSKEYUP = 0x105;
    }
}
