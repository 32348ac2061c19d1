/*
 * Takes a one-time snapshot of a FileInfo's name, full path, extension, length and access and
 * write times. These are exposed read-only, along with a settable Selected flag. The values are
 * not refreshed if the file changes later.
 */
using System;
using System.IO;

namespace FileStat
{
	/// <summary>
	/// Summary description for FileInfoObject.
	/// </summary>
	public class FileInfoObject
	{
		string strFileName;
		string strFileNameFullPath;
		string strFileType;
		decimal decSize;
		DateTime dateLastAccess;
		DateTime dateLastModify;

		/// <summary>
		/// Starts false. Only the Selected setter changes it.
		/// </summary>
		bool bSelected;

		public FileInfoObject(FileInfo myFileInfo)
		{
			this.strFileName = myFileInfo.Name;
			this.strFileNameFullPath = myFileInfo.FullName;
			// The extension is lowercased, so ".TXT" and ".txt" give the same Type string.
			this.strFileType = myFileInfo.Extension.ToLower();
			// The long Length is widened to decimal, so later sums of sizes cannot overflow a
			// long.
			this.decSize = myFileInfo.Length;
			this.dateLastAccess = myFileInfo.LastAccessTime;
			this.dateLastModify = myFileInfo.LastWriteTime;
            this.bSelected = false;
		}


		public string Name
		{
			get
			{
				return this.strFileName;
			}
		}

		public string FullName
		{
			get
			{
				return this.strFileNameFullPath;
			}
		}


		public string Type
		{
			get
			{
				return this.strFileType;
			}
		}

		public decimal Size
		{
			get 
			{
				return this.decSize;
			}
		}


		public DateTime LastAccess
		{
			get 
			{
				return this.dateLastAccess;
			}
			
		}

		public DateTime LastModify
		{
			get 
			{
				return this.dateLastModify;
			}
			
		}

		public bool Selected
		{
			get
			{
				return this.bSelected;
			}
			set
			{
				this.bSelected = value;
			}
		}

		/// <summary>
		/// Returns the bare file name, so list controls that call ToString show the name and not
		/// the path.
		/// </summary>
		public override string ToString()
		{
			return this.Name;
		}

	}

}
