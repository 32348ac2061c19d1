// Stand-in for ntbackup.exe, the backup program of Windows, which is not rebuilt here. For
// "backup "@<list>" /F "<file>.bkf" ..." it reads the list of paths (UTF-16, one a line) and writes
// the .bkf as plain text holding those paths, one a line, so a run shows what it was asked to back
// up. It copies no file contents.
using System;
using System.IO;
using System.Text;

namespace FileStat.Stubs
{
	public class NTBackup
	{
		public static int Main(string[] astrArgs)
		{
			string strList = null;
			string strBackup = null;
			for (int i = 0; i < astrArgs.Length; i++)
			{
				if (astrArgs[i].StartsWith("@"))
				{
					strList = astrArgs[i].Substring(1);
				}
				else if (astrArgs[i] == "/F" && i + 1 < astrArgs.Length)
				{
					strBackup = astrArgs[++i];
				}
			}
			if (strList == null || strBackup == null)
			{
				Console.Error.WriteLine("usage: ntbackup backup \"@<list>\" /F \"<file>.bkf\"");
				return 1;
			}
			string[] astrPaths = File.ReadAllText(strList, Encoding.Unicode).Split(
				new string[] {"\r\n"}, StringSplitOptions.RemoveEmptyEntries);
			File.WriteAllLines(strBackup, astrPaths);
			return 0;
		}
	}
}
