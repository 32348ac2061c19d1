using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace FileStat
{
	/// <summary>
	/// Extracts icons from executables, libraries and icon files
	/// </summary>
	public class GetIcon
	{
		[DllImport("shell32.dll", EntryPoint="ExtractIcon", CharSet=CharSet.Auto)]
		private static extern IntPtr ExtractIcon(IntPtr hInstance, string strFileName, uint uiIconIndex);

		[DllImport("User32.dll", EntryPoint="DestroyIcon")]
		private static extern int DestroyIcon(IntPtr hIcon);

		/// <summary>
		/// Returns null when no icon is found at that index. The returned Icon is a copy, and the
		/// native handle is destroyed here.
		/// </summary>
		public static Icon extractIcon(string strPath, int nIndex)
		{
			Icon myIcon = null;
			IntPtr hIcon = ExtractIcon(IntPtr.Zero, strPath, (uint)nIndex);
			if (IntPtr.Zero != hIcon)
			{
				myIcon = (Icon)Icon.FromHandle(hIcon).Clone();
				DestroyIcon(hIcon);
			}
			return myIcon;
		}
	}
}
