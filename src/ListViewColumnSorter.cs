using System;
using System.Windows.Forms;

/// <summary>
/// This class is an implementation of the 'IComparer' interface.
/// </summary>
public class ListViewColumnSorter : System.Collections.IComparer
{   //Specifies the column to be sorted
    private int ColumnToSort;
    //Specifies the order in which to sort (i.e. 'Ascending').
    private SortOrder OrderOfSort;
    //Case insensitive comparer object
    private System.Collections.CaseInsensitiveComparer ObjectCompare;
    
    /// <summary>
    /// Class constructor.  Initializes various elements
    /// </summary>
    public ListViewColumnSorter()
    {   // Initialize the column to '0'
        ColumnToSort = 0;
        // Initialize the sort order to 'none'
        OrderOfSort = SortOrder.None;
        // Initialize the CaseInsensitiveComparer object
        ObjectCompare = new System.Collections.CaseInsensitiveComparer();
    }
    
    /// <summary>
    /// This method is inherited from the IComparer interface. It compares the two objects passed using a case insensitive comparison.
    /// </summary>
    /// <param name="x">First object to be compared</param>
    /// <param name="y">Second object to be compared</param>
    /// <returns>The result of the comparison. "0" if equal, negative if 'x' is less than 'y' and positive if 'x' is greater than 'y'</returns>
    public int Compare(Object x, Object y)
    {  
        int compareResult;
        ListViewItem listviewX,listviewY;

		// Folders sort first in ascending order and last in descending order, whichever column is
		// chosen.
		int iFoldDir = 1;
		if (OrderOfSort == SortOrder.Descending)
		{
			iFoldDir = -1;
		}

		// Cast the objects to be compared to ListViewItem objects
        listviewX = (ListViewItem)x;
        listviewY = (ListViewItem)y;

		// Always sort folders as smallest
		if (listviewX.SubItems[3].Text == "File Folder" && listviewY.SubItems[3].Text != "File Folder")
		{
			return  -1 *iFoldDir;
		}
		else if (listviewY.SubItems[3].Text == "File Folder" && listviewX.SubItems[3].Text != "File Folder")
		{
			return  iFoldDir;
		}

		// If we're sorting by size
		if (ColumnToSort == 1)
		{
			int iSize1 = 0;
			int iSize2 = 0;
			string strSize1 = listviewX.SubItems[ColumnToSort].Text;
			string strSize2 = listviewY.SubItems[ColumnToSort].Text;

			// Two folders have no size and fall back to name order.
			if (strSize1 == "" && strSize2 == "")
			{
				return iFoldDir * ObjectCompare.Compare(listviewX.SubItems[0].Text,listviewY.SubItems[0].Text);
			}
			else if (strSize1 == "")
			{
				// An empty size ranks below every file, including zero-size ones.
				iSize1 = -1;
			}
			else
			{
				// Strips the trailing " KB"; "12 KB" parses as 12. Text in any other form throws.
				iSize1 = int.Parse(strSize1.Substring(0,strSize1.Length - 3));
			}
			if (strSize2 == ""	)
			{
				iSize2 = -1;
			}
			else
			{
				iSize2 = int.Parse(strSize2.Substring(0,strSize2.Length - 3));
			}
			if(OrderOfSort == SortOrder.Descending)
			{
				// Sizes are whole KB counts, so the difference stays small enough not to overflow.
				return -(iSize1-iSize2);
			}
			else
			{
                return (iSize1-iSize2);
			}
		}
		else if (ColumnToSort == 4 || ColumnToSort == 5)
		{
			// Columns 4 and 5 hold dates written with DateTime.ToString, so they parse back under
			// the same culture.
			DateTime date1 = DateTime.Parse(listviewX.SubItems[ColumnToSort].Text);
			DateTime date2 = DateTime.Parse(listviewY.SubItems[ColumnToSort].Text);
			compareResult = DateTime.Compare(date1, date2);  
			if(OrderOfSort == SortOrder.Descending)
			{   // Descending sort is selected, return negative result of compare operation
				return -compareResult;
			}
			else
			{   // Ascending sort, return the result of compare operation
                return compareResult;
			}
		}

        // Perform the comparison on normal columns
		compareResult = ObjectCompare.Compare(listviewX.SubItems[ColumnToSort].Text, listviewY.SubItems[ColumnToSort].Text);

        if(OrderOfSort == SortOrder.Descending)
        {   // Descending sort is selected, return negative result of compare operation
            return -compareResult;
        }
        else
        {   // Ascending sort, return the result of compare operation
            return compareResult;
        }
    }
    
    /// <summary>
    /// Gets or sets the number of the column to which to apply the sorting operation (Defaults to '0').
    /// </summary>
    public int SortColumn
    {
        set
        {
			ColumnToSort = value;
        }
        get
        {
            return ColumnToSort;
        }
    }
    
    /// <summary>
    /// Gets or sets the order of sorting to apply (for example, 'Ascending' or 'Descending').
    /// </summary>
    public SortOrder Order
    {
        set
        {
            OrderOfSort = value;
        }
        get
        {
            return OrderOfSort;
        }
    }
    
}
