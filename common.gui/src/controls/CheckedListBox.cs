/*
 * Records each item's checked state whenever the data source changes, so RestoreSelection can
 * later reapply that snapshot to the items.
 */
using System;
using System.Windows.Forms;

namespace TorreNia.LanveMex.common.gui.controls
{
	public class CheckedListBox : System.Windows.Forms.CheckedListBox
	{
		bool [] isItemChecked = new bool[0];
		public CheckedListBox()
			: base()
		{
		}


		protected override void OnDataSourceChanged(System.EventArgs e)
		{
			// Any exception from the base handler is discarded, so the snapshot below is still
			// rebuilt.
			try
			{
				base.OnDataSourceChanged(e);
			}
			catch
			{
			}
			int n = this.Items.Count;
			isItemChecked = new bool[n];
			for (int i=0; i<n; ++i)
			{
				isItemChecked[i]=GetItemChecked(i);
			}
		}

		void CheckRestoreArray()
		{
		}


		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged (e);
		}

		protected override void OnItemCheck(ItemCheckEventArgs e)
		{
			base.OnItemCheck (e);
		}

		public void RestoreSelection()
		{
			// Stops at the shorter of the item count and the snapshot, e.g. 5 items with 3 saved
			// states resets only items 0 to 2.
			for (int i=0; i<Items.Count && i<isItemChecked.Length; ++i)
			{
				SetItemChecked(i, isItemChecked[i]);
			}
		}
	}
}
