/*
 * Sums the size and counts the files for one extension and its description. AddFileSize and
 * incrementFileCount are separate calls, and neither updates the other's total.
 */
namespace FileStat
{
	/// <summary>
	/// Summary description for FileType.
	/// </summary>
	public class FileType
	{
		string strFileExt;
		string strFileType;
		decimal decFileSize;
		decimal decFileCount;

		public FileType(string strFileExt, string strFileType)
		{
			this.strFileExt = strFileExt;
			this.strFileType = strFileType;
			this.decFileSize = 0;
			this.decFileCount = 0;
		}

		public void AddFileSize(decimal decFileSize)
		{
			// Sizes accumulate with no check. A negative argument lowers the total.
			this.decFileSize = this.decFileSize + decFileSize;
		}

		public string FileExt
		{
			get
			{
				return this.strFileExt;
			}
		}

		public string FileDesc
		{
			get
			{
				return this.strFileType;
			}
		}

		public decimal FileSize
		{
			get
			{
				return this.decFileSize;
			}
		}

		public decimal FileCount
		{
			get
			{
				return this.decFileCount;
			}
		}


		public void incrementFileCount()
		{
			this.decFileCount++;
		}
		public override string ToString()
		{
			return this.FileExt;
		}

    }
}
