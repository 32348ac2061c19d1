using System;
using System.Data;
using System.Collections;

namespace FileStat
{
	/// <summary>
	/// Main results class, contains the file listing
	/// </summary>
	public class Result
	{
		public string strPath;
		public DateTime dateLastAccess;
		public DateTime dateLastModify;
		public decimal decFileNumber = 0;
		public decimal decFileSize = 0;
		public DataSet myDataSet;
		public FolderInfoObject myFolderObject;
		public SortedList myFileTypes;
        
		private int intFolderCount;
		public int intProgress = 0;
		
		
		/// <summary>
		/// Default constructor
		/// </summary>
		public Result()
		{
			
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public Result(string strPath, DateTime dateLastAccess, 
			DateTime dateLastModify, DataTable myTable)
		{
			this.strPath = strPath;
			this.dateLastAccess = dateLastAccess;
			this.dateLastModify = dateLastModify;
			intFolderCount = 0;
			intProgress = 0;
			myFileTypes = new SortedList();
		}

		//Gets the total size of all the files
		public decimal GetTotalSize()
		{
			decimal decSize = 0;
			// Needs a "FileTypes" table holding a decimal size in column 1 and a decimal count in
			// column 2; other types fail the cast.
			foreach (DataRow myDR in myDataSet.Tables["FileTypes"].Rows)
			{
				decSize += (decimal)myDR.ItemArray[1];
			}
			return decSize;
		}

		//Gets the total number of all the files
		public decimal GetTotalNumber()
		{
			decimal decTotal = 0;
			foreach (DataRow myDR in myDataSet.Tables["FileTypes"].Rows)
			{
				decTotal += (decimal)myDR.ItemArray[2];
			}
			return decTotal;
		}

		public int FolderNumber
		{
			get {return intFolderCount;}
		}
		
		public void FolderAdd()
		{
			intFolderCount++;
		}

	}
}
