using System;
using System.IO;
using System.Runtime.InteropServices;

namespace FileStat
{
	/// <summary>
	/// Retrieves the shell icon and type name of files and folders
	/// </summary>
	public class GetFileInfo
	{
		[DllImport("User32.dll", EntryPoint="DestroyIcon")]
		private static extern int DestroyIcon(IntPtr hIcon);

		[DllImport("Shell32.dll", EntryPoint="SHGetFileInfo")]
		private static extern int SHGetFileInfo(string pszPath, uint dwFileAttributes, 
			ref ShellFileInfo psfi, uint cbfileInfo, uint uFlags);

		/// <summary>
		/// Gets the icon and type of a file
		/// </summary>
		public static SHFileInfo GetFileIcon(string strPath)
		{
			return GetIcon(strPath, true, false);
		}

		/// <summary>
		/// Gets the icon and type of a folder
		/// </summary>
		public static SHFileInfo GetFolderIcon(string strPath, bool bOpen)
		{
			return GetIcon(strPath, false, bOpen);
		}

		/// <summary>
		/// Returns null if building the SHFileInfo throws. The icon handle from the shell is always
		/// destroyed here once it is copied, so callers own only the managed clone.
		/// </summary>
		private static SHFileInfo GetIcon(string strPath, bool bIsFile, bool bOpen)
		{
			SHFileInfo myInfo = null;
			// The normal file attribute goes with UseFileAttributes, so the shell
			// answers from the name alone and the path need not exist.
			uint uiAttributes = (uint)FileAttributes.Normal;
			if (!bIsFile)
			{
				uiAttributes = (uint)FileAttributes.Directory;
			}

			ShellFileInfo myShellInfo = new ShellFileInfo();
			int iSize = Marshal.SizeOf(myShellInfo);

			// Small shell-sized icon plus type name; UseFileAttributes stops the shell from
			// touching the disk.
			SHGFI myFlags = SHGFI.Typename | SHGFI.Icon | SHGFI.UseFileAttributes 
				| SHGFI.ShellIconSize | SHGFI.SmallIcon;
			if (!bIsFile)
			{
				if (bOpen)
				{
					myFlags |= SHGFI.OpenIcon;
				}
			}

			// The return value is ignored; on failure hIcon stays zero and the copy below throws,
			// giving null.
			SHGetFileInfo(strPath, uiAttributes, ref myShellInfo, (uint)iSize, (uint)myFlags);
			try
			{
				myInfo = new SHFileInfo(myShellInfo);
				// The copy was cloned, so destroying the native handle does not invalidate the
				// returned Icon.
				DestroyIcon(myShellInfo.hIcon);
			}
			catch (Exception)
			{
			}
			return myInfo;
		}

		/// <summary>
		/// Values match the SHGFI_ flags of SHGetFileInfo and are combined as bits.
		/// </summary>
		private enum SHGFI : int
		{
			LargeIcon = 0,
			SmallIcon = 1,
			OpenIcon = 2,
			ShellIconSize = 4,
			UseFileAttributes = 16,
			Icon = 256,
			DisplayName = 512,
			Typename = 1024,
			SysIconIndex = 16384
		}

		/// <summary>
		/// Field order and fixed string sizes must match the native SHFILEINFO layout, since its
		/// size is passed to SHGetFileInfo.
		/// </summary>
		public struct ShellFileInfo
		{
			public IntPtr hIcon;
			public int iIcon;
			public uint dwAttributes;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public string szDisplayName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
			public string szTypeName;
		}
	}
}
