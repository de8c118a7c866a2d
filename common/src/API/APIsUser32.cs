using System;
using System.Runtime.InteropServices;

namespace TorreNia.LanveMex.common.API
{
	/// <summary>
	/// Win32 user32.dll calls. Off Windows the library is missing and a call throws
	/// DllNotFoundException, which callers catch.
	/// </summary>
	public static class APIsUser32
	{
		[DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern bool SetWindowText(IntPtr hWnd, string lpString);
	}
}
