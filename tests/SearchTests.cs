using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace FileStat.Tests
{
	public class SearchTests
	{
		private static string Rows(Form1 myForm)
		{
			List<string> myRows = new List<string>();
			foreach (DataRow myRow in myForm.myResult.myDataSet.Tables["FileTypes"].Rows)
			{
				myRows.Add(String.Join("|", myRow.ItemArray));
			}
			return String.Join(" ", myRows);
		}

		[Fact]
		public void SearchSumsOldFilesByTypeAndDropsEmptyFolders()
		{
			using (OldTree myTree = new OldTree())
			using (Form1 myForm = new Form1())
			{
				// The file the shell cannot name is left out alone; the other files and sub/ still count
				myTree.AddLongName();
				myForm.Show();
				Reach.Search(myForm, myTree.Root, true);
				Assert.Equal("6", Reach.Get<TextBox>(myForm, "textNumber").Text);
				Assert.Equal("0.01", Reach.Get<TextBox>(myForm, "textSize").Text);
				Assert.Equal("Status: Not running", Reach.Get<Label>(myForm, "labelStat").Text);
				Assert.Equal(".bak|BAK File|0.00|1 .dat|DAT File|0.00|1 .log|LOG File|0.00|1 .txt|TXT File|0.01|3", Rows(myForm));
				Assert.Equal(7348m, myForm.myResult.decFileSize);
				// empty/ and recent/ (only new files) are gone; sub/nested stays
				TreeNode myRoot = myForm.treeView1.Nodes[0];
				Assert.Equal(1, myRoot.Nodes.Count);
				Assert.Equal("sub", myRoot.Nodes[0].Text);
				Assert.Equal("nested", myRoot.Nodes[0].Nodes[0].Text);
				Assert.StartsWith("Files not accessed since", Reach.Get<Label>(myForm, "labelResult").Text);

				Reach.Search(myForm, myTree.Root, false);
				Assert.Equal(".dat|DAT File|0.00|1 .ini|INI File|0.00|1 .log|LOG File|0.00|1 .txt|TXT File|0.01|3", Rows(myForm));
				Assert.Equal(7448m, myForm.myResult.decFileSize);
				Assert.StartsWith("Files not modified since", Reach.Get<Label>(myForm, "labelResult").Text);
			}
		}

		[Fact]
		public void SearchOfMissingFolderSaysDirectoryNotFound()
		{
			using (Form1 myForm = new Form1())
			using (Dialogs myDialogs = new Dialogs())
			{
				myForm.Show();
				Reach.Get<TextBox>(myForm, "textPath").Text = "/no/such/folder";
				Reach.Click(myForm, "butStart_Click");
				Assert.True(Reach.Pump(() => !myForm.bThreadAlive && myDialogs.Seen.Count == 1));
				Assert.Equal("Error: Directory not found", myDialogs.Seen[0]);
				Assert.Equal("Status: Not running", Reach.Get<Label>(myForm, "labelStat").Text);
			}
		}

		[Fact]
		public void CancelStopsTheSearchAndResetsTheControls()
		{
			// The search thread is held at its "Directory not found" box, so that the abort lands
			// there: under Mono an abort inside the directory enumeration can leave a runtime lock
			// held and hang the next enumeration of the test run.
			using (Form1 myForm = new Form1())
			{
				myForm.Show();
				Reach.Get<TextBox>(myForm, "textPath").Text = "/no/such/folder";
				Reach.Click(myForm, "butStart_Click");
				Assert.True(Reach.Pump(() => Application.OpenForms.Count == 2));
				Assert.True(myForm.bThreadAlive);
				Reach.Click(myForm, "butCancel_Click");
				Assert.True(Reach.Get<Thread>(myForm, "searchThread").Join(5000));
				Assert.False(myForm.bThreadAlive);
				Assert.Equal("", Reach.Get<TextBox>(myForm, "textNumber").Text);
				Assert.Equal("Status: Not running", Reach.Get<Label>(myForm, "labelStat").Text);
				Assert.Equal(0, myForm.treeView1.Nodes.Count);
				Assert.Null(myForm.myResult.myDataSet);
				// the box of the stopped thread is left open; close it here
				Application.OpenForms[1].Dispose();
				Assert.Equal(1, Application.OpenForms.Count);
			}
		}
	}
}
