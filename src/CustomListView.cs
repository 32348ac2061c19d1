/*
 * Keeps mouse clicks from toggling an item's checkbox unless the click lands on the checkbox area,
 * while still letting Space or Enter toggles through. OnClick works out bIsCheckBoxClick from the
 * pointer position, and OnItemCheck reads that flag and resets it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace FileStat
{
  /// <summary>
  /// Summary description for CustomListView.
  /// </summary>
  public class CustomListView : ListView
  {
    public bool bIsFromSpace = false;
    public bool bIsFromEnter = false;
    public bool bIsCheckBoxClick = true;
    public bool bIsMouseUp = false;

    public CustomListView()
    {}
		
    protected override void OnItemCheck(ItemCheckEventArgs ice)
    {

      // The public bIsFromSpace and bIsFromEnter fields mark a keyboard toggle. Either one clears
      // both and allows the change.
      if (bIsFromSpace == true || bIsFromEnter == true)
      {
        bIsFromSpace = false;
        bIsFromEnter = false;
        bIsCheckBoxClick = true;
      }  
      
      if (bIsCheckBoxClick == false)
      {
        bIsCheckBoxClick = true;
        // Setting NewValue back to CurrentValue cancels the toggle before the base class raises
        // ItemCheck.
        ice.NewValue = ice.CurrentValue;
      }
			
      base.OnItemCheck(ice);
    }

    protected override void OnClick(EventArgs e)
    {
      bIsMouseUp = false;

      bIsCheckBoxClick = false;
      Point pt;
      pt = this.PointToClient(Control.MousePosition);
      ListViewItem lvi = this.GetItemAt(pt.X,pt.Y);
      // Tests whether the point lies within 16 pixels of an item's left edge. With an item
      // starting at x=0, a click at x=10 finds the item, but x=-6 finds none, so it counts as a
      // checkbox click. A click at x=100 finds the same item at both points, so it does not.
      ListViewItem lvi2 = this.GetItemAt(pt.X - 16, pt.Y);
      if (lvi != lvi2)
      {
        if (lvi != null)
        {
          bIsCheckBoxClick = true;
        }
      }

      base.OnClick(e);
    }
  }
}
