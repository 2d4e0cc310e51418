using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Interop;

namespace MideLia.Common.UI
{
    /// <summary>
    /// The host application's main window as the owner of the add-in's windows, so they stay in
    /// front of it and close with it: a WinForms owner (IWin32Window) and SetOwner for WPF
    /// windows. Outside a windowed host the handle is zero and windows have no owner.
    /// </summary>
    public class RevitOwnerWindowHandler : System.Windows.Forms.IWin32Window
    {
        public RevitOwnerWindowHandler()
        {
            Handle = GetHostMainWindowHandle();
        }

        /// <summary>
        /// The handle of the host's main window.
        /// </summary>
        public IntPtr Handle { get; }

        /// <summary>
        /// Makes the host's main window the owner of a WPF window (before it is shown).
        /// </summary>
        public static void SetOwner(Window window)
        {
            if (window == null)
            {
                return;
            }
            var handle = GetHostMainWindowHandle();
            if (handle != IntPtr.Zero)
            {
                new WindowInteropHelper(window).Owner = handle;
            }
        }

        private static IntPtr GetHostMainWindowHandle()
        {
            try
            {
                using (var process = Process.GetCurrentProcess())
                {
                    return process.MainWindowHandle;
                }
            }
            catch (InvalidOperationException)
            {
                return IntPtr.Zero;
            }
            catch (PlatformNotSupportedException)
            {
                return IntPtr.Zero;
            }
        }
    }
}
