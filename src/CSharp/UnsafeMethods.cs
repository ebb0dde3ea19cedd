/*
 * Declares the user32 calls that USERCTRL uses to read a window's parent and to move a control's
 * window under another.
 */
using System.Runtime.InteropServices;

namespace TorraNex
{
    public class UnsafeMethods
    {
        [DllImport("user32.dll")]
        public static extern System.IntPtr SetParent(System.IntPtr hWndChild, System.IntPtr hWndNewParent);

        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        public static extern System.IntPtr GetParent(System.IntPtr hWnd);
    }
}
