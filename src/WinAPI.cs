/*
 * Static wrappers around user32 and kernel32 calls used by borderless forms: suspending and
 * resuming redraw, adding items to the system menu, restoring the minimize box and system menu
 * styles, adding a drop shadow, starting a window drag from any area, and trimming the process
 * working set. Each method is one or two native calls with fixed message and style values.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Drawing;

namespace PlayerUI.CommomCode
{
    public class WinAPI
    {
        /// <summary>
        /// Win32 class style and window values, named after the constants they are passed as.
        /// </summary>
        private const int CS_DROPSHADOW = 131072;
        private const int GCL_STYLE = -26;
        public const int WM_SYSCOMMAND = 274;
        public const int SC_MOVE = 61456;
        public const int HTCAPTION = 2;
        private const int WS_SYSMENU = 524288;
        private const int WS_MINIMIZEBOX = 131072;
        private const int WM_SETREDRAW = 11;
        private static int windowLong;
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SetClassLong(IntPtr hwnd, int nIndex, int dwNewLong);
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int GetClassLong(IntPtr hwnd, int nIndex);
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();
        [DllImport("user32.dll")]
        public static extern bool SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);
        [DllImport("kernel32", EntryPoint = "SetProcessWorkingSetSize", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int SetProcessWorkingSetSize(int hProcess, int dwMinimumWorkingSetSize, int dwMaximumWorkingSetSize);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int GetWindowLong(HandleRef hWnd, int nIndex);
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SetWindowLong(HandleRef hWnd, int nIndex, int dwNewLong);
        [DllImport("user32")]
        private static extern int SendMessage(IntPtr hwnd, int wMsg, int wParam, IntPtr lParam);
        [DllImport("user32.dll")]
        private static extern int GetSystemMenu(int hwnd, int bRevert);
        [DllImport("user32.dll")]
        private static extern int AppendMenu(int hMenu, int Flagsw, int IDNewItem, string lpNewItem);
        public static void BeginPaint(IntPtr hwnd)
        {
            // WM_SETREDRAW with wParam 0 stops painting until EndPaint sends 1. Calls must be
            // paired or the window stays frozen.
            WinAPI.SendMessage(hwnd, WM_SETREDRAW, 0, IntPtr.Zero);
        }
        public static void EndPaint(IntPtr hwnd)
        {
            WinAPI.SendMessage(hwnd, WM_SETREDRAW, 1, IntPtr.Zero);
        }
        public static void SetupSystemMenu(IntPtr hwnd)
        {
            // Passing 0 returns the window's own system menu for editing rather than resetting it.
            int hMenu = WinAPI.GetSystemMenu(hwnd.ToInt32(), 0);
            // Appended with fixed flags and null text before the named item.
            WinAPI.AppendMenu(hMenu, 2560, 0, null);

            // Selecting the item sends a WM_SYSCOMMAND carrying id 123452, which a form must match
            // to react to it.
            WinAPI.AppendMenu(hMenu, 0, 123452, "关于播放器(&A)...");
        }
        public static void CallSystemMenu(object wrapper, IntPtr hwnd)
        {
            // Adds WS_MINIMIZEBOX and WS_SYSMENU to style index -16; the stored windowLong is used
            // as the base, not the window's current style.
            WinAPI.SetWindowLong(new HandleRef(wrapper, hwnd), -16, WinAPI.windowLong | WS_MINIMIZEBOX | WS_SYSMENU);
        }
        /// <summary>
        /// 绘制窗体边上阴影
        /// </summary>
        /// <param name="hwnd"></param>
        public static void DrawShadow(IntPtr hwnd)
        {
            // Class styles apply to every window of that window class, not only this one.
            WinAPI.SetClassLong(hwnd, GCL_STYLE, WinAPI.GetClassLong(hwnd, GCL_STYLE) | CS_DROPSHADOW);
        }
        public static void DragForm(IntPtr hwnd)
        {
            WinAPI.ReleaseCapture();
            // SC_MOVE plus HTCAPTION; with capture released first, Windows runs its own move loop
            // as if the caption were dragged.
            WinAPI.SendMessage(hwnd, WM_SYSCOMMAND, SC_MOVE + HTCAPTION, 0);
        }
        public static void DragForm(IntPtr hwnd, MouseEventArgs e, RectangleF rec)
        {
            // The drag starts only inside the given area, with Width and Height used as the far
            // edges; e.g. rec (10, 0, 200, 30) accepts X 10 to 200 and Y 0 to 30.
            if (e.X >= rec.X && e.X <= rec.Width && e.Y >= rec.Y && e.Y <= rec.Height)
            {
                WinAPI.ReleaseCapture();
                WinAPI.SendMessage(hwnd, WM_SYSCOMMAND, SC_MOVE + HTCAPTION, 0);
            }
        }
        /// <summary>
        /// 清理计算机内存
        /// </summary>
        public static void ReleaseMemory()
        {
            // Passing -1 for both sizes asks Windows to remove as many pages as it can from the
            // working set; they fault back in when used again.
            WinAPI.SetProcessWorkingSetSize(System.Diagnostics.Process.GetCurrentProcess().Handle.ToInt32(), -1, -1);
        }
    }
}
