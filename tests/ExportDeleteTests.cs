/*
 * Tests Export, Delete, the copy backup and the ntbackup hand-off on an OldTree searched by access
 * date. Check sets up the same selection for each test and zeroes the result counters, so each
 * test reads only its own totals. Delete and export walk the tree from its top node and act only
 * on checked files. The licence test opens the guarded buttons without a valid licence and answers
 * their message boxes through Dialogs.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace FileStat.Tests
{
	public class ExportDeleteTests
	{
		/// <summary>
		/// Searches and checks: sub/nested whole (all checked), c.txt alone in sub (some), nothing
		/// in the root folder's own files.
		/// </summary>
		private static FolderInfoObject Check(Form1 myForm, OldTree myTree)
		{
			FolderInfoObject mySub = Reach.BrowseSub(myForm, myTree.Root);
			foreach (ListViewItem myItem in myForm.listView1.Items)
			{
				// Every row is set, so d.log and the row for nested are unchecked explicitly and
				// only c.txt is checked.
				myItem.Checked = myItem.Text == "c.txt";
			}
			// Checking nested in the tree checks e.dat inside it.
			mySub.Nodes[0].Checked = true;
			myForm.myResult.decFileNumber = 0;
			myForm.myResult.decFileSize = 0;
			return mySub;
		}

		/// <summary>
		/// Builds one expected export line: path, size in bytes, extension, then OldTree.Old twice,
		/// separated by semicolons. The dates come from DateTime.ToString, so they follow the
		/// current culture.
		/// </summary>
		private static string Line(string strPath, int iSize, string strType)
		{
			return strPath + ";" + iSize + ";" + strType + ";" + OldTree.Old + ";" + OldTree.Old;
		}

		[Fact]
		public void ExportWritesTheCheckedFilesOnly()
		{
			using (OldTree myTree = new OldTree())
			using (Form1 myForm = new Form1())
			{
				Check(myForm, myTree);
				MemoryStream myStream = new MemoryStream();
				StreamWriter myWriter = new StreamWriter(myStream);
				// ExportFileNames writes to any StreamWriter. A MemoryStream captures what it
				// writes.
				Reach.Call(myForm, "ExportFileNames", myWriter, myForm.treeView1.Nodes[0]);
				myWriter.Flush();
				// Only the two checked files appear, sub's own file before the one in nested, each
				// line ending in "\r\n".
				Assert.Equal(Line(myTree["sub/c.txt"], 2048, ".txt") + "\r\n" + Line(myTree["sub/nested/e.dat"], 500, ".dat") + "\r\n",
					System.Text.Encoding.UTF8.GetString(myStream.ToArray()));
				Assert.Equal(2m, myForm.myResult.decFileNumber);
				// The total size is 2048 + 500 = 2548 bytes.
				Assert.Equal(2548m, myForm.myResult.decFileSize);
			}
		}

		[Fact]
		public void DeleteRemovesTheCheckedFilesFromDiskAndCounts()
		{
			using (OldTree myTree = new OldTree())
			using (Form1 myForm = new Form1())
			{
				FolderInfoObject mySub = Check(myForm, myTree);
				// The empty target and false skip the backup copy, so the files are only deleted.
				Reach.Call(myForm, "DeleteFiles", myForm.treeView1.Nodes[0], "", false);
				Assert.False(File.Exists(myTree["sub/c.txt"]));
				Assert.False(File.Exists(myTree["sub/nested/e.dat"]));
				Assert.True(File.Exists(myTree["sub/d.log"]));
				Assert.True(File.Exists(myTree["a.txt"]));
				// sub's counters drop from two files of 2148 bytes to d.log alone (1 file, 100
				// bytes), and c.txt leaves ChildFiles.
				Assert.Equal(1m, mySub.FilesCount);
				Assert.Equal(100m, mySub.FilesSize);
				Assert.False(mySub.ChildFiles.ContainsKey("c.txt"));
				Assert.Equal(0m, ((FolderInfoObject)mySub.Nodes[0]).FilesCount);
				Assert.Equal(2m, myForm.myResult.decFileNumber);

				// The whole tree checked (the grey root is cleared first): every file of each folder
				// goes, not only the first
				myForm.treeView1.Nodes[0].Checked = false;
				myForm.treeView1.Nodes[0].Checked = true;
				Reach.Call(myForm, "DeleteFiles", myForm.treeView1.Nodes[0], "", false);
				// Only files the search never found remain: g.ini (accessed recently) and
				// recent/r.txt.
				Assert.Equal(new[] {"g.ini", "r.txt"}, Array.ConvertAll(Directory.GetFiles(myTree.Root, "*", SearchOption.AllDirectories), Path.GetFileName).OrderBy(s => s));
			}
		}

		[Fact]
		public void DeleteWithCopyBackupCopiesUnderTheFolderPathFirst()
		{
			using (OldTree myTree = new OldTree())
			using (Form1 myForm = new Form1())
			{
				Check(myForm, myTree);
				// The backup target is a folder beside the tree's root, outside the searched tree.
				string strTarget = myTree["../backup/FileMaid_1"];
				Reach.Call(myForm, "DeleteFiles", myForm.treeView1.Nodes[0], strTarget, true);
				// Each copy goes to the target with the file's full path appended, so the source
				// folders are rebuilt under it. The byte counts show the contents were copied.
				Assert.Equal(2048, new FileInfo(strTarget + myTree["sub/c.txt"]).Length);
				Assert.Equal(500, new FileInfo(strTarget + myTree["sub/nested/e.dat"]).Length);
				// d.log is unchecked, so it is neither copied nor deleted, while the checked c.txt
				// is removed after its copy.
				Assert.False(File.Exists(strTarget + myTree["sub/d.log"]));
				Assert.False(File.Exists(myTree["sub/c.txt"]));
			}
		}

		[Fact]
		public void NTBackupIsHandedTheCheckedPaths()
		{
			using (OldTree myTree = new OldTree())
			using (Form1 myForm = new Form1())
			{
				Check(myForm, myTree);
				string strSys = myTree["../windows"];
				string strTemp = myTree["../temp"];
				Directory.CreateDirectory(strSys + "/system32");
				Directory.CreateDirectory(strTemp);
				File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ntbackup.exe"), strSys + "/system32/ntbackup.exe");
				// Both variables are restored in finally, because later tests run in the same
				// process.
				string strSavedSys = Environment.GetEnvironmentVariable("systemroot");
				string strSavedTemp = Environment.GetEnvironmentVariable("temp");
				try
				{
					Environment.SetEnvironmentVariable("systemroot", strSys);
					Environment.SetEnvironmentVariable("temp", strTemp);
					NTBackup myBackup = new NTBackup(myTree["../FileMaid_1"], myForm.myResult);
					Assert.True(myBackup.AppExists());
					myBackup.BackupFiles(myForm.myResult.myFolderObject);
				}
				finally
				{
					Environment.SetEnvironmentVariable("systemroot", strSavedSys);
					Environment.SetEnvironmentVariable("temp", strSavedTemp);
				}
				Assert.Equal(new[] {myTree["sub/c.txt"], myTree["sub/nested/e.dat"]}, File.ReadAllLines(myTree["../FileMaid_1.bkf"]));
				// No subfolder of that name is left in temp after the backup.
				Assert.False(Directory.Exists(strTemp + "/FileMaid"));
			}
		}

		[Fact]
		public void ListContextMenuDeletesAndOpensTheSelectedFile()
		{
			using (OldTree myTree = new OldTree())
			using (Form1 myForm = new Form1())
			{
				FolderInfoObject mySub = Reach.BrowseSub(myForm, myTree.Root);
				// Row 1 is c.txt, because the folder nested is listed first.
				myForm.listView1.Items[1].Selected = true;
				Reach.Click(myForm, "menuItemDelete_Click");
				Assert.False(File.Exists(myTree["sub/c.txt"]));
				Assert.Equal(new[] {"nested", "d.log"}, new[] {myForm.listView1.Items[0].Text, myForm.listView1.Items[1].Text});
				Assert.Equal(2, myForm.listView1.Items.Count);
				Assert.Equal(1m, mySub.FilesCount);
				Assert.Equal("1 files (0.00 MB) selected in current folder", myForm.statusBar2.Panels[0].Text);

				// No program opens a file here, so Open offers "Open With", which the shell stand-in takes
				myForm.listView1.Items[1].Selected = true;
				using (Dialogs myDialogs = new Dialogs("Yes"))
				{
					Reach.Click(myForm, "menuItemOpen_Click");
					Assert.Equal(new[] {"No application association: No application associated with d.log.\n"
						+ "Do you wish to specify which application to use?"}, myDialogs.Seen);
				}
			}
		}

		[Fact]
		public void LicenceCheckRefusesAMadeUpActivationFileAndGuardsExportAndDelete()
		{
			// An activation file named after the key is written beside the executable, with a
			// made-up code of 256 'A's. It is deleted in finally so no later test sees it.
			string strFaf = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "12345-54321-11111-53103.faf");
			using (Form1 myForm = new Form1())
			using (Dialogs myDialogs = new Dialogs("Cancel"))
			{
				try
				{
					File.WriteAllText(strFaf, "[LicenseKey]\r\n12345-54321-11111-53103\r\n[ActivationCode]\r\n"
						+ new string('A', 256) + "\r\n");
					Assert.False((bool)Reach.Call(myForm, "CheckActivation"));
					// Export's restriction message is answered Cancel and Delete's is answered OK.
					// Exactly two dialogs are seen, so neither action opened anything more.
					Reach.Click(myForm, "butExport_Click");
					myDialogs.Answer = "OK";
					Reach.Click(myForm, "butDelete_Click");
				}
				finally
				{
					File.Delete(strFaf);
				}
				Assert.Equal(2, myDialogs.Seen.Count);
				Assert.StartsWith("Non-license restriction: You must license the application to use this function.\nClick OK", myDialogs.Seen[0]);
				Assert.StartsWith("Non-license restriction: You must license the application to use this function.\nSee", myDialogs.Seen[1]);
			}
		}
	}
}
