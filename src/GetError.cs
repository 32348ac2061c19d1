using System;
using System.Runtime.InteropServices;
using System.Text;             //StringBuilder

namespace FileStat
{
	/// <summary>
	/// Declares the system FormatMessage import with pointer arguments, so the file needs unsafe
	/// code enabled; the class has no other members.
	/// </summary>
	public class GetError
	{
		[DllImport("kernel32.dll", CharSet=CharSet.Auto)]
		unsafe private static extern int FormatMessage(
			int dwFlags,             //use system message tables to retrieve error text
			ref IntPtr lpSource,     //lpSource is NULL
			int dwMessageId,         //message id identifies the error
			int dwLanguageId,        //use system-default locale
			ref string lpBuffer,     //receives error text (string)
			int nSize,               //minimum size of buffer
			IntPtr* Arguments);

	}

}
