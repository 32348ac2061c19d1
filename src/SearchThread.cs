using System;
using System.Windows.Forms;
using System.IO;
using System.Text;

namespace FileStat
{
	/// <summary>
	/// Thread to do the file searching
	/// </summary>
	/// 
	public class SearchThread
	{
		private delegate void UpdateFormDelegate(string strStat, string strNumber, 
			string strSize, int intProgress);
		private delegate void UpdateGridDelegate();
		private UpdateFormDelegate myDelegate;
		private string strStat;
		private string strNumber;
		private string strSize;
		private IAsyncResult IASyncRes;
		private int intCount;
		private int intProgress;
		private Form1 myForm;
		
		/// <summary>
		/// Constructor, localizes the form object
		/// </summary>
		public SearchThread(Form1 myForm)
		{
			// Set in the constructor so the form sees the search as running before the thread
			// starts.
			myForm.bThreadAlive = true;
			this.strStat = "Status: Scanning folders";
			this.strNumber = "0";
			this.strSize = "0";
			this.myForm = myForm;
		}

		/// <summary>
		/// Performs the search
		/// </summary>
		public void Go()
		{
			myDelegate = new UpdateFormDelegate(myForm.UpdateForm);
			//Check if the directory exists
			if (!Directory.Exists(myForm.myResult.strPath))
			{
				MessageBox.Show("Directory not found", "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				// The reset is posted to the UI thread, because this method runs off it.
				IASyncRes = myForm.BeginInvoke(myDelegate, new object[] {"Status: Not running", "", "", 0});
				myForm.bThreadAlive = false;
				return;
			}


			//Get the list of folders
			IASyncRes = myForm.BeginInvoke(myDelegate, new object[] {strStat, strNumber, strSize, 0});
			// Folders are gathered first, so the folder count exists before GetFiles uses it as a
			// divisor.
			myForm.myResult.myFolderObject = new FolderInfoObject(new DirectoryInfo(myForm.myResult.strPath));
			GetSubDirs(myForm.myResult.myFolderObject);

			//Get the list of files
			strStat = "Status: Scanning files";
			IASyncRes = myForm.BeginInvoke(myDelegate, new object[] {strStat, strNumber, strSize, 0});
			intCount = 0;
			GetFiles(myForm.myResult.myFolderObject);

            strStat = "Status: Formatting explorer view";
			IASyncRes = myForm.BeginInvoke(myDelegate, new object[] {strStat, strNumber, strSize, 0});
			// Runs after GetFiles, because a folder counts as empty only when no matching files
			// were found in it.
			RemoveEmptyDirs(myForm.myResult.myFolderObject);

			//Turn off the thread alive
			strStat = "Status: Not running";
			strNumber = myForm.myResult.decFileNumber.ToString();
			// Bytes to MB with two decimals; 1048576 bytes shows as 1. A progress of -1 tells the
			// form the scan has finished.
			strSize = Convert.ToString(Decimal.Round(myForm.myResult.decFileSize/1048576, 2));
			IASyncRes = myForm.BeginInvoke(myDelegate, new object[] {strStat, strNumber, strSize, -1});
			myForm.bThreadAlive = false;
		}
		
		/// <summary>
		/// Recursive function to fill the array list of folders
		/// </summary>
		private void GetSubDirs(FolderInfoObject myFoldObj)
		{
			try
			{
				//Sort the directories so that the nodes are added alphabetically
				string[] folders = Directory.GetDirectories(myFoldObj.FullName);
				Array.Sort(folders);
				FolderInfoObject myFolderInfo;
				
				foreach (string strFolder in folders)
				{
					//Add the folder to the main folder array
					myFolderInfo = new FolderInfoObject(new DirectoryInfo(strFolder));
					myFoldObj.AddChildFolder(myFolderInfo);
					myForm.myResult.FolderAdd();

					//Update progress back through the delegate
					if  (myForm.myResult.FolderNumber % 20 == 0)
					{
						//Estimate the progress from the first letter of the path below the root folder,
						//limited to the range a..x
						byte[] ASCIIValues = System.Text.Encoding.ASCII.GetBytes(myFolderInfo.FullName.ToLower() + "a" );
						int iLetter = ASCIIValues[myForm.myResult.myFolderObject.FullName.TrimEnd('\\').Length + 1];
						if (iLetter < 97)
						{
							iLetter = 97;//a;
						}
						if (iLetter > 120)
						{
							iLetter = 120;//x
						}
						iLetter = iLetter - 96;//adjust so that a = 1
						

						IASyncRes = myForm.BeginInvoke(myDelegate, 
							new object[] {strStat, "0", "0", iLetter*4});
					}

					//Continue down the folder tree
					GetSubDirs(myFolderInfo);
				}

			}
			catch (Exception ex)
			{
			}
		}



		/// <summary>
		/// Recursive function to fill the array list of file objects
		/// </summary>
		private void GetFiles(FolderInfoObject myFoldObj)
		{
			try
			{
				string[] astrFiles = Directory.GetFiles(myFoldObj.FullName);

				//specify allocation objects for the array list
				intCount++;
				FileInfoObject myFileInfo;

				foreach (string strFile in astrFiles)
				{
					// A file that throws is skipped alone, so the rest of the folder and its
					// subfolders are still searched.
					try
					{
						myFileInfo = new FileInfoObject(new FileInfo(strFile));
						//Check if they were last accessed or modified before the given dates
						if (myForm.myResult.dateLastAccess > myFileInfo.LastAccess || 
							myForm.myResult.dateLastModify > myFileInfo.LastModify)
						{
							// Keyed by name, so a duplicate name throws and the catch skips that file.
							myFoldObj.ChildFiles.Add(myFileInfo.Name, myFileInfo);

							//Save the file type
							if (myForm.myResult.myFileTypes.IndexOfKey(myFileInfo.Type) < 0)
							{
								// The shell is asked only once per new file type, which keeps icon
								// lookups down.
								SHFileInfo myShFileInfo =  GetFileInfo.GetFileIcon(myFileInfo.FullName);

								//Get the file type description from the shell
								myForm.myResult.myFileTypes.Add(myFileInfo.Type, new FileType(myFileInfo.Type, myShFileInfo.Type));
							}
							((FileType)myForm.myResult.myFileTypes[myFileInfo.Type]).AddFileSize(myFileInfo.Size);
							((FileType)myForm.myResult.myFileTypes[myFileInfo.Type]).incrementFileCount();

							//Add to the results
							myForm.myResult.decFileSize += myFileInfo.Size;
							myForm.myResult.decFileNumber++;

							myFoldObj.FilesCount++;
							myFoldObj.FilesSize +=myFileInfo.Size;
						}
					}
					catch (Exception)
					{
					}


				}
					
				strSize = Convert.ToString(Decimal.Round(myForm.myResult.decFileSize/1048576, 2));
				strNumber = myForm.myResult.decFileNumber.ToString();

				// Folders visited so far as a share of all folders, with the first folder at 0.
				// The root is not counted in FolderNumber, so a root with no subfolders divides by
				// zero and the catch drops the update.
				intProgress = (((intCount-1) * 100) / myForm.myResult.FolderNumber);
				IASyncRes = myForm.BeginInvoke(myDelegate, 
					new object[] {strStat, strNumber, strSize, intProgress});

				//Continue down the folder tree
				foreach (FolderInfoObject myChildFolder in myFoldObj.Nodes)
				{
					GetFiles(myChildFolder);
				}

			}
			catch (Exception ex)
			{
			}

		}


		/// <summary>
		/// Removes all the empty folders from the tree
		/// </summary>
		private void RemoveEmptyDirs(FolderInfoObject myFoldObj)
		{
			FolderInfoObject myFolder;
			// i is stepped back after each removal so the next sibling, moved into this slot, is
			// not skipped.
			for (int i = 0; i < myFoldObj.Nodes.Count; i++)
			{
				myFolder = (FolderInfoObject)myFoldObj.Nodes[i];
				if (myFolder.Nodes.Count == 0 && myFolder.FilesCount == 0)
				{
					myFolder.Remove();
					i--;
				}
				else
				{
					RemoveEmptyDirs(myFolder);
					// Checked again after recursion, since the folder may have become empty once
					// its own children were removed.
					if (myFolder.Nodes.Count == 0 && myFolder.FilesCount == 0)
					{
						myFolder.Remove();
						i--;
					}
				}

			}
		}
	}
}
