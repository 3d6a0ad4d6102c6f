// Plain stand-in for the Windows API calls of the RaltaLia framework (not available): the Windows
// API is a host this machine lacks, so each call does nothing and returns 0.
using System;

namespace RaltaLia
{
	public class Win32
	{
		public const int GWW_HWNDPARENT = -8;

		public static int SetWindowLong(IntPtr hWnd, int nIndex, IntPtr dwNewLong)
		{
			return 0;
		}

		public static int SetWindowPos(uint hWnd, int hWndInsertAfter, int x, int y, int cx, int cy, uint uFlags)
		{
			return 0;
		}

		public static int SetActiveWindow(int hWnd)
		{
			return 0;
		}

		public static int SetFocus(int hWnd)
		{
			return 0;
		}
	}
}
