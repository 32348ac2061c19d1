/*
 * Makes a directory a TreeNode that holds its name, times, child files and child folder nodes. It
 * also holds cached ListViewItems and size, file-count and checked-count totals plus a three-state
 * check value. Callers set these totals and states through the setters; this class never computes
 * them from its children.
 */
using System.Windows.Forms;
using System.IO;
using System;
using System.Collections;

namespace FileStat
{
  /// <summary>
  /// Summary description for FolderInfoObject.
  /// </summary>
  public class FolderInfoObject : TreeNode
  {
    string strName;
    string strFullName;
    decimal decFileNumberCount;
    decimal decFileSizeCount;
    decimal decFilesChecked;
    DateTime dateLastAccess;
    DateTime dateLastModify;
    SortedList childFiles;
    /// <summary>
    /// Starts as an empty array, so GetListItems returns no rows until SetListItems is called.
    /// </summary>
    ListViewItem[] myListItems = new ListViewItem[]{};
    FolderState myFolderState;

    /// <summary>
    /// Describes how many of a folder's files are checked. Only the CheckedState setter changes it.
    /// </summary>
    public enum FolderState
    {
      NoneChecked = 0,
      SomeChecked = 1,
      AllChecked = 2
    }

    public FolderInfoObject(DirectoryInfo dirInfo)
    {
      this.childFiles = new SortedList();
      this.strName = dirInfo.Name;
      this.strFullName = dirInfo.FullName;
      // Text is the label the tree shows for this node.
      this.Text = dirInfo.Name;
      this.dateLastAccess = dirInfo.LastAccessTime;
      this.dateLastModify = dirInfo.LastWriteTime;
      this.decFileNumberCount = 0;
      this.decFileSizeCount = 0;
      this.decFilesChecked = 0;
      this.myFolderState = FolderState.NoneChecked;
    }


    public string Name
    {
      get
      {
        return this.strName;
      }
    }

    public string FullName
    {
      get
      {
        return this.strFullName;
      }
    }


    public void AddChildFile(FileInfoObject myFile)
    {
      // Files are keyed and sorted by name. SortedList.Add throws ArgumentException if a file with
      // the same name is added twice.
      this.childFiles.Add(myFile.Name, myFile);
    }

    public void AddChildFolder(FolderInfoObject myFolderObj)
    {
      this.Nodes.Add(myFolderObj);
    }

    public SortedList ChildFiles
    {
      get
      {
        return this.childFiles;
      }

    }

    public ListViewItem[] GetListItems
    {
      get
      {
        // Each cached item is cast to ListViewItemHelper, so any other ListViewItem type in the
        // array throws InvalidCastException here.
        foreach (ListViewItem myItem in this.myListItems)
        {
          if (((ListViewItemHelper)myItem).IsFile == false)
          {
            // Before the cached array is returned, each folder row's checkbox is copied from its
            // tree node's Checked state, so the list matches the tree on each read.
            myItem.Checked = ((ListViewItemHelper)myItem).myFoldObj.Checked;
          }
        }

        return this.myListItems;
      }
    }

    public void SetListItems(ListViewItem[] myItems)
    {
      this.myListItems = myItems;
    }

    public decimal FilesSize
    {
      get
      {
        return this.decFileSizeCount;
      }

      set
      {
        this.decFileSizeCount = value;
      }

    }

    public decimal FilesCount
    {
      get
      {
        return this.decFileNumberCount;
      }

      set
      {
        this.decFileNumberCount = value;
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

    public decimal FilesChecked
    {
      get
      {
        return this.decFilesChecked;
      }
      set
      {
        this.decFilesChecked = value;
      }
    }

    public FolderState CheckedState
    {
      get
      {
        return this.myFolderState;
      }
      set
      {
        this.myFolderState = value;
      }

    }
  }
}
