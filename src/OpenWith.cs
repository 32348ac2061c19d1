using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace FileStat
{
	public class OpenWith
	{
		[DllImport("Shell32.dll", EntryPoint="OpenAs_RunDLL")]
		private static extern int OpenAs_RunDLL(
			IntPtr hWindowOwner, 
			uint dwUnknown1,
			string strFileName, 
			uint dwUnknown2);

		/// <summary>
		/// Makes the Windows "Open With..." calls to the current window for a file.
		/// </summary>
		public static int Application(string strAppPath, IntPtr hWindowOwner)
		{
			try
			{
				// The two unnamed arguments are passed as zero. A failure to load the entry point
				// lands in the catch below.
				return OpenAs_RunDLL(hWindowOwner, 0, strAppPath, 0);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Failed opening file: " + strAppPath + "\nError: " 
					+ ex.Message, "Error", MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
				// Zero is also returned on failure, so callers cannot tell a failure apart from a
				// zero result.
				return 0;
			}
		}

	}
}
