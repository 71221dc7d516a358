/*
 * Declares kernel32 and user32 functions to open and close a process handle with query access, and
 * to check, show and foreground a window.
 */
using System.Runtime.InteropServices;

namespace System.Windows.Forms
{
	/// <summary>Windows API declarations used by <see cref="ApplicationUtility"/>.</summary>
	internal static class NativeMethods
	{
		internal const uint PROCESS_QUERY_INFORMATION = 0x0400;

		/// <summary>
		/// OpenProcess returns zero on failure; any other handle must be released with CloseHandle.
		/// </summary>
		[DllImport("kernel32.dll")]
		internal static extern IntPtr OpenProcess(uint dwDesiredAccess, int bInheritHandle, int dwProcessId);

		[DllImport("kernel32.dll")]
		internal static extern bool CloseHandle(IntPtr hObject);

		[DllImport("user32.dll")]
		internal static extern bool IsZoomed(IntPtr hWnd);

		[DllImport("user32.dll")]
		internal static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

		[DllImport("user32.dll")]
		internal static extern bool SetForegroundWindow(IntPtr hWnd);
	}
}
