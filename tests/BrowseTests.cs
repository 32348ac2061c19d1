/*
 * Runs the main form against a temporary OldTree and checks what the user would see: the folder
 * tree, the file list, the status bar and the sort order. Each form test first searches and opens
 * the Delete/Export tab through Reach, then drives private handlers by reflection in the order the
 * events would fire. The sorter test needs no form and calls ListViewColumnSorter.Compare on rows
 * built by hand.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace FileStat.Tests
{
	public class BrowseTests
	{
		/// <summary>
		/// Joins the item texts in display order, so one assertion checks the whole order, e.g.
		/// "sub h.bak b.txt a.txt".
		/// </summary>
		private static string Names(ListView myList)
		{
			List<string> myNames = new List<string>();
			foreach (ListViewItem myItem in myList.Items)
			{
				myNames.Add(myItem.Text);
			}
			return String.Join(" ", myNames);
		}

		/// <summary>
		/// Joins the name and the next three cells with "|". A folder row has empty size and
		/// extension cells, so it gives "sub|||File Folder".
		/// </summary>
		private static string Row(ListViewItem myItem)
		{
			return myItem.Text + "|" + myItem.SubItems[1].Text + "|" + myItem.SubItems[2].Text + "|" + myItem.SubItems[3].Text;
		}

		/// <summary>
		/// Returns the row with that exact text as a ListViewItemHelper, whose myFileObj is the
		/// file behind the row, or null if no row matches.
		/// </summary>
		private static ListViewItemHelper Item(Form1 myForm, string strName)
		{
			foreach (ListViewItemHelper myItem in myForm.listView1.Items)
			{
				if (myItem.Text == strName)
				{
					return myItem;
				}
			}
			return null;
		}

		[Fact]
		public void ListShowsFoldersThenFilesAndKeysMoveThroughTheTree()
		{
			using (OldTree myTree = new OldTree())
			using (Form1 myForm = new Form1())
			{
				// A file the shell gives no icon is left out of the list after a few tries
				myTree.AddLongName();
				// The search is by access date, so only files last accessed before OldTree.Cutoff
				// are listed: a.txt, b.txt and h.bak, but not g.ini or recent/r.txt.
				Reach.Browse(myForm, myTree.Root);
				CustomListView myList = myForm.listView1;
				// Sizes are shown in whole KB: 3000 bytes shows "3 KB", 1500 shows "1 KB" and 200
				// shows "0 KB".
				Assert.Equal("sub|||File Folder a.txt|3 KB|.txt|TXT File b.txt|1 KB|.txt|TXT File h.bak|0 KB|.bak|BAK File",
					String.Join(" ", new[] {Row(myList.Items[0]), Row(myList.Items[1]), Row(myList.Items[2]), Row(myList.Items[3])}));
				// The fifth column holds the timestamp OldTree gave a.txt, written with
				// DateTime.ToString.
				Assert.Equal(OldTree.Old.ToString(), myList.Items[1].SubItems[4].Text);
				Assert.Equal(4, myList.SmallImageList.Images.Count);
				Assert.Equal(4, myForm.treeView1.ImageList.Images.Count);
				Assert.Equal(myTree.Root, Reach.Get<TextBox>(myForm, "textCurrentPath").Text);
				// Only the folder's own files are counted, not sub's. Here 3000 + 1500 + 200 =
				// 4700 bytes, which shows as 0.00 MB.
				Assert.Equal("3 files (0.00 MB) in current folder", myForm.statusBar2.Panels[0].Text);

				// Enter opens the selected folder, Backspace goes up again
				myList.Items[0].Selected = true;
				// The handler is called as the list's KeyDown event would call it, with the list
				// as sender.
				Reach.Call(myForm, "listView1_KeyDown", myList, new KeyEventArgs(Keys.Enter));
				Assert.Equal("sub", myForm.treeView1.SelectedNode.Text);
				Assert.Equal("nested c.txt d.log", Names(myList));
				// sub holds c.txt and d.log besides the folder nested, so two files are counted.
				Assert.Equal("2 files (0.00 MB) in current folder", myForm.statusBar2.Panels[0].Text);
				Reach.Call(myForm, "listView1_KeyDown", myList, new KeyEventArgs(Keys.Back));
				Assert.Equal("root", myForm.treeView1.SelectedNode.Text);
				// At the top node Backspace has no parent to go to, so the selection stays on
				// root.
				Reach.Call(myForm, "listView1_KeyDown", myList, new KeyEventArgs(Keys.Back));
				Assert.Equal("root", myForm.treeView1.SelectedNode.Text);

				// The tree's context menu expands the whole branch and collapses it
				Reach.Call(myForm, "menuItemCollapse_Click", new MenuItem("E&xpand"), EventArgs.Empty);
				// Expand opens the whole branch, so sub, one level below root, is expanded as
				// well.
				Assert.True(myForm.treeView1.Nodes[0].Nodes[0].IsExpanded);
				Reach.Call(myForm, "menuItemCollapse_Click", new MenuItem("&Collapse"), EventArgs.Empty);
				Assert.False(myForm.treeView1.Nodes[0].IsExpanded);
			}
		}

		[Fact]
		public void ChecksCascadeUpAndDownTheTree()
		{
			using (OldTree myTree = new OldTree())
			using (Form1 myForm = new Form1())
			{
				// BrowseSub selects sub, so the list shows nested, c.txt and d.log.
				FolderInfoObject mySub = Reach.BrowseSub(myForm, myTree.Root);
				FolderInfoObject myRoot = (FolderInfoObject)mySub.Parent;
				FolderInfoObject myNested = (FolderInfoObject)mySub.Nodes[0];

				// One file checked: its folder and the folders above are some-checked, and grey
				Item(myForm, "c.txt").Checked = true;
				Assert.Equal(FolderInfoObject.FolderState.SomeChecked, mySub.CheckedState);
				Assert.Equal(FolderInfoObject.FolderState.SomeChecked, myRoot.CheckedState);
				// A partly checked folder is drawn in Form1.colSomeChecked; once it is all-checked
				// it turns back to black.
				Assert.Equal(Form1.colSomeChecked, mySub.ForeColor);
				// The selected-files panel is updated later, not at once, so messages are pumped
				// for up to 3 seconds. The panel text is passed as the failure message.
				Assert.True(Reach.Pump(() => myForm.statusBar2.Panels[1].Text == "1 files (0.00 MB) selected in current folder", 3000),
					myForm.statusBar2.Panels[1].Text);

				// All files and the subfolder checked: the folder is all-checked, its parent still some
				Item(myForm, "d.log").Checked = true;
				// Both files are checked but the subfolder nested is not, so sub is still only
				// some-checked.
				Assert.Equal(FolderInfoObject.FolderState.SomeChecked, mySub.CheckedState);
				// Checking nested in the tree makes it all-checked and completes sub. root stays
				// some-checked because its own files are unchecked.
				myNested.Checked = true;
				Assert.Equal(FolderInfoObject.FolderState.AllChecked, myNested.CheckedState);
				Assert.Equal(FolderInfoObject.FolderState.AllChecked, mySub.CheckedState);
				Assert.Equal(Color.Black, mySub.ForeColor);
				Assert.Equal(FolderInfoObject.FolderState.SomeChecked, myRoot.CheckedState);
				// The check set in the tree is copied to the row for nested in the list.
				Assert.True(Item(myForm, "nested").Checked);

				// Unchecking the folder in the tree clears everything below it and above it
				mySub.Checked = false;
				// Unchecking sub clears everything below it. Nothing is checked anywhere else, so
				// root also drops to NoneChecked.
				Assert.Equal(FolderInfoObject.FolderState.NoneChecked, mySub.CheckedState);
				Assert.Equal(FolderInfoObject.FolderState.NoneChecked, myNested.CheckedState);
				Assert.Equal(FolderInfoObject.FolderState.NoneChecked, myRoot.CheckedState);
				Assert.False(Item(myForm, "c.txt").Checked);
				// Both the row's check box and the Selected flag of the file behind it are
				// cleared.
				Assert.False(Item(myForm, "c.txt").myFileObj.Selected);
				Assert.Equal(0m, mySub.FilesChecked);
			}
		}

		/// <summary>
		/// Builds a six-cell row: name, size, an empty third cell, type, then the date twice as
		/// text. The sorter must read the size and the date back from these strings.
		/// </summary>
		private static ListViewItem Row(string strName, string strSize, string strType, DateTime date)
		{
			return new ListViewItem(new[] {strName, strSize, "", strType, date.ToString(), date.ToString()});
		}

		[Fact]
		public void SorterPutsFoldersFirstAndComparesSizesAndDatesByValue()
		{
			ListViewItem myFolder = Row("zeta", "", "File Folder", new DateTime(2019, 1, 1));
			ListViewItem myNine = Row("Beta", "9 KB", "TXT File", new DateTime(2021, 1, 5));
			ListViewItem myTen = Row("alpha", "10 KB", "TXT File", new DateTime(2020, 6, 1));
			ListViewColumnSorter mySorter = new ListViewColumnSorter();
			mySorter.Order = SortOrder.Ascending;
			// In name, size and date order alike, the folder comes before both files. For names
			// this holds even though "zeta" is alphabetically after both file names.
			foreach (int iColumn in new[] {0, 1, 4})
			{
				mySorter.SortColumn = iColumn;
				Assert.True(mySorter.Compare(myFolder, myNine) < 0);
				Assert.True(mySorter.Compare(myTen, myFolder) > 0);
			}
			mySorter.SortColumn = 0;
			// Names compare without regard to case, so "alpha" comes before "Beta".
			Assert.True(mySorter.Compare(myTen, myNine) < 0);
			mySorter.SortColumn = 1;
			// Sizes compare as numbers: 9 KB comes before 10 KB, although as text "10 KB" would
			// come first.
			Assert.True(mySorter.Compare(myNine, myTen) < 0);
			mySorter.SortColumn = 4;
			// Dates compare by their value, 2020 before 2021, not by the text ToString produced.
			Assert.True(mySorter.Compare(myTen, myNine) < 0);

			// Descending reverses files and moves folders after them
			mySorter.Order = SortOrder.Descending;
			Assert.True(mySorter.Compare(myTen, myNine) > 0);
			// In descending order a folder compares greater than a file, so folders end up last.
			Assert.True(mySorter.Compare(myFolder, myNine) > 0);
			mySorter.SortColumn = 1;
			// Descending by size puts 10 KB ahead of 9 KB.
			Assert.True(mySorter.Compare(myNine, myTen) > 0);
		}

		[Fact]
		public void ColumnClicksAndViewMenuSortAndSwitchTheList()
		{
			using (OldTree myTree = new OldTree())
			using (Form1 myForm = new Form1())
			{
				Reach.Browse(myForm, myTree.Root);
				// Column 1 is the size column. The first click sorts ascending with the folder
				// first (0, 1, 3 KB); the second click reverses this and the folder goes last.
				Reach.Call(myForm, "Column_Click", myForm.listView1, new ColumnClickEventArgs(1));
				Assert.Equal("sub h.bak b.txt a.txt", Names(myForm.listView1));
				Reach.Call(myForm, "Column_Click", myForm.listView1, new ColumnClickEventArgs(1));
				Assert.Equal("a.txt b.txt h.bak sub", Names(myForm.listView1));
				MenuItem mySort = Reach.Get<MenuItem>(myForm, "menuSort");
				// The sort menu's second entry is checked to match the size sort started from the
				// column header.
				Assert.True(mySort.MenuItems[1].Checked);

				// The third sort entry puts h.bak before the two .txt files, with the folder still
				// first, and takes the check mark off the second entry.
				Reach.Call(myForm, "menuItemSort_Click", mySort.MenuItems[2], EventArgs.Empty);
				Assert.Equal("sub h.bak a.txt b.txt", Names(myForm.listView1));
				Assert.True(mySort.MenuItems[2].Checked);
				Assert.False(mySort.MenuItems[1].Checked);

				// Click passes a null sender, which these view handlers accept.
				Reach.Click(myForm, "menuList_Click");
				Assert.Equal(View.List, myForm.listView1.View);
				Reach.Click(myForm, "menuDetails_Click");
				Assert.Equal(View.Details, myForm.listView1.View);
			}
		}
	}
}
