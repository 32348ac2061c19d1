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

		/// <summary>
		/// Returns null when no icon is found at that index. The returned Icon wraps the native
		/// handle without copying it.
		/// </summary>
		public static Icon extractIcon(string strPath, int nIndex)
		{
			Icon myIcon = null;
			IntPtr hIcon = ExtractIcon(IntPtr.Zero, strPath, (uint)nIndex);
			if (IntPtr.Zero != hIcon)
			{
				myIcon = Icon.FromHandle(hIcon);
			}
			return myIcon;
		}
	}
}
