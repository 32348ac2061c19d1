/*
 * Builds a list view row for either a file or a folder, with the name as its text. CreateSubItems
 * first fetches the shell icon and type name, then adds the columns in this order: size,
 * extension, type, last access, last modify. The Icon and Type properties return that shell data.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace FileStat
{
	public class ListViewItemHelper : ListViewItem
	{
		public FileInfoObject myFileObj;
		public FolderInfoObject myFoldObj;
		private bool bIsFile;
		private SHFileInfo myShellFileInfo;

		/// <summary>
		/// A null myFileObj makes the row a folder; otherwise myFoldObj is the file's parent, read
		/// for its checked counts.
		/// </summary>
		public ListViewItemHelper(FileInfoObject myFileObj, FolderInfoObject myFoldObj) : base()
		{
			if (myFileObj == null)
			{
				this.myFoldObj = myFoldObj;
				bIsFile = false;
				this.Text = myFoldObj.Name;
				CreateSubItems(myFoldObj, myFoldObj.Name, myFoldObj.FullName, 
					myFoldObj.FilesSize, "",  
					myFoldObj.LastAccess, myFoldObj.LastModify);	
				return;
			}
			this.myFileObj = myFileObj;
			bIsFile = true;
			this.Text = myFileObj.Name;
			CreateSubItems(myFoldObj, myFileObj.Name, myFileObj.FullName, 
				myFileObj.Size, myFileObj.Type,  
				myFileObj.LastAccess, myFileObj.LastModify);	
		}

		private void CreateSubItems(FolderInfoObject myParentFolder, 
			string strName, string strFullName, decimal decSize, string strExtension, 
			DateTime dateLastAccess, DateTime dateLastModify)
		{
			//Set the icon
			if (bIsFile)
			{
				myShellFileInfo = GetFileInfo.GetFileIcon(strFullName);			
			}
			else
			{
				myShellFileInfo = GetFileInfo.GetFolderIcon(strFullName, false);			
			}
			// Without shell data the row cannot be built, so construction fails here.
			if (myShellFileInfo == null)
			{
				throw(new Exception("No Icon!"));				
			}

			//Set the size
			if (bIsFile)
			{
				// Bytes become whole kilobytes: 1536 bytes is 1.5, which rounds to 2 and shows as
				// "2 KB".
				this.SubItems.Add(Convert.ToString(Decimal.Round(decSize/1024, 0)) + " KB");
				// When none or all of the parent's files are checked, the file's Selected flag is
				// overwritten to match. Only a partial count keeps it.
				if (myParentFolder.FilesChecked == 0)
				{
					this.Checked = false;
					myFileObj.Selected = false;
				}
				else if (myParentFolder.FilesChecked == myParentFolder.FilesCount)
				{
					this.Checked = true;
					myFileObj.Selected = true;
				}
				else
				{
					this.Checked = myFileObj.Selected;
				}
			}
			else
			{
				// An empty size column is what the column sorter ranks below any file size.
				this.SubItems.Add("");
				this.Checked = myFoldObj.Checked;

				if (myFoldObj.CheckedState == FolderInfoObject.FolderState.SomeChecked)
				{
					this.ForeColor = Form1.colSomeChecked;
				}
				else
				{
					this.ForeColor = Color.Black;
				}

			}
        
			//Set the extension
			this.SubItems.Add(strExtension);
			// The sorter reads index 3 to group folders and parses indexes 4 and 5 back as dates.
			this.SubItems.Add(myShellFileInfo.Type);
			this.SubItems.Add(dateLastAccess.ToString());
			this.SubItems.Add(dateLastModify.ToString());

		}

		public bool IsFile
		{
			get {return bIsFile;}
		}

		public Icon Icon
		{
			get {return myShellFileInfo.Icon;}
		}

		public string Type
		{
			get {return myShellFileInfo.Type;}
		}


	}
}
