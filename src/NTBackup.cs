using System;
using System.IO;
using System.Diagnostics;
using System.Text;

namespace FileStat
{
	/// <summary>
	/// NT Backup control Class to automate the backup process
	/// </summary>
	public class NTBackup
	{
		private string strSys;
		private string strTemp;
		private string strBackupName;
		private Result myResult;

		/// <summary>
		/// Constructor
		/// </summary>
		public NTBackup(string strBackupName, Result myResult)
		{
			this.strBackupName = strBackupName;
			// Paths come from environment variables read once, when the object is built.
			strSys = Environment.ExpandEnvironmentVariables("%systemroot%");
			strTemp = Environment.ExpandEnvironmentVariables("%temp%");
			this.myResult = myResult;
		}

		/// <summary>
		/// Verifies that the client has NTBackup
		/// </summary>
		public bool AppExists()
		{
			return File.Exists(strSys+ "\\system32\\ntbackup.exe");
		}

		/// <summary>
		/// Backs up all the checked files below the folder
		/// </summary>
		public void BackupFiles(FolderInfoObject myFoldObj)
		{
			//Create a temporary backup file list
			Directory.CreateDirectory(strTemp + "\\FileMaid");
			// The list file is recreated on each run, so an older list is replaced.
			FileStream myStream = File.Create(strTemp + "\\FileMaid\\FileList.bks");
			ExportFiles(myStream, myFoldObj);
			myStream.Close();

			//Create and start the backup process
			Process myProcess = new Process();
			myProcess.StartInfo.FileName =  strSys + "\\system32\\ntbackup.exe";
			// "@file" hands ntbackup the path list. Quotes are taken out of the backup name so it
			// cannot break the argument quoting.
			myProcess.StartInfo.Arguments = "backup \"@" + strTemp + 
				"\\FileMaid\\FileList.bks\" /F \"" + 
				(strBackupName ?? "").Replace("\"", "") + ".bkf\" /L:n";
			myProcess.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
			myProcess.Start();	
			// Blocks until the backup tool exits, because the list file is deleted just after.
			myProcess.WaitForExit();

			//Remove the temporary backup file list
			File.Delete(strTemp + "\\FileMaid\\FileList.bks");
			// Directory.Delete throws if anything else is left in the folder.
			Directory.Delete(strTemp + "\\FileMaid");

		}

		/// <summary>
		/// Exports a list of file paths
		/// </summary>
		private void ExportFiles(FileStream myWriter, FolderInfoObject myFoldObj)
		{
			// Nothing below is written either, since the return comes before the recursion.
			if (myFoldObj.CheckedState == FolderInfoObject.FolderState.NoneChecked)
			{
				return;
			}
			//write out the folder 
			foreach (System.Collections.DictionaryEntry myDE in myFoldObj.ChildFiles)
			{
				// With all files checked, each file is written whatever its own Selected flag
				// says.
				if (myFoldObj.FilesChecked == myFoldObj.FilesCount || ((FileInfoObject)myDE.Value).Selected)
				{
					// UTF-16 little-endian with no byte order mark, one path per line ending in
					// CRLF.
					UnicodeEncoding myEncoding = new UnicodeEncoding(false,false);
					string strLine = ((FileInfoObject)myDE.Value).FullName + "\r\n";
					byte[] bAr = myEncoding.GetBytes(strLine);

					for (int i = 0; i < bAr.Length; i++)
					{
						myWriter.WriteByte(bAr[i]);
					}
				}
			}
			myWriter.Flush();
			foreach (FolderInfoObject myFolder in myFoldObj.Nodes)
			{
				ExportFiles(myWriter, myFolder);
			}
		}

		private void RemoveUnicodeBytes(string strFilePath)
		{
			StreamReader myStreamReader = new StreamReader(strFilePath);
		}
	}
}
