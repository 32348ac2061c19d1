using System;
using System.Drawing;

namespace FileStat
{
	/// <summary>
	/// Holds a copy of the icon and the type name returned by the shell
	/// </summary>
	public class SHFileInfo
	{
		private Icon myIcon;
		private string strType;

		public SHFileInfo(GetFileInfo.ShellFileInfo info)
		{
			// Clone gives an icon independent of the native handle, which the caller destroys
			// right after.
			myIcon = (Icon)Icon.FromHandle(info.hIcon).Clone();
			strType = String.Copy(info.szTypeName);
		}

		public SHFileInfo()
		{
		}

		public Icon Icon
		{
			get {return myIcon;}
		}

		public string Type
		{
			get {return strType;}
		}
	}
}
