using System;
using System.Threading;

namespace FileStat
{
	/// <summary>
	/// Updates the status bar according to what you have selected in Explorer
	/// </summary>
	public class StatusBarThread
	{
		private delegate void UpdateStatusBarDelegate (string strSelectedFiles);
		private UpdateStatusBarDelegate myStatBarDelegate;
		private IAsyncResult IASyncRes;
		private Form1 myForm;
		
		/// <summary>
		/// Constructor, localizes the form object
		/// </summary>
		public StatusBarThread(Form1 myForm)
		{
			this.myForm = myForm;
		}

		/// <summary>
		/// Updates the status bar
		/// </summary>
		public void Go()
		{
			myStatBarDelegate = new UpdateStatusBarDelegate(myForm.UpdateStatBar);
			string strSelectedFiles = "";
			// Runs until the process ends; the thread must be set as background or it keeps the
			// app alive.
			while (true)
			{
				try
				{
					//Update the status bar according to what you've selected in explorer
					if (myForm.listView1.Items.Count > 0)
					{
						decimal decFiles = 0;
						decimal decSize = 0;
						// Reads the list from this worker thread. Errors, such as the list
						// changing mid-loop, are swallowed and tried again on the next pass.
						foreach (ListViewItemHelper myItem in myForm.listView1.Items)
						{
							if (myItem.IsFile && myItem.myFileObj.Selected)
							{
								decFiles++;
								decSize += myItem.myFileObj.Size;
							}
						}
						// Keeps the last text when the list is empty, so the status bar is not
						// cleared.
						strSelectedFiles = decFiles + " files (" 
							+ Decimal.Round(decSize/1048576, 2) + " MB) selected in current folder";
					}
														
					IASyncRes = myForm.BeginInvoke(myStatBarDelegate, 
						new object[] {strSelectedFiles});
				}
				catch (Exception ex)
				{
				}

				//Sleep for a small amount
				Thread.Sleep(200);
			}
		}

	}
}
