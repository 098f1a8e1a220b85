/*
 * A ListView that sorts by a column when its header is clicked. Clicking the same column again
 * reverses the order, and columns listed in DateColumns are compared as dates instead of text. It
 * can also copy its headers and rows to the clipboard as tab-separated lines, and fill itself from
 * the first table of a DataSet.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;

namespace Valmebex.Utilities
{
	public class ListViewEx : System.Windows.Forms.ListView
	{
        /// <summary>
        /// Zero-based column indexes whose cell text is parsed as DateTime when sorting; null means
        /// no column is sorted as dates.
        /// </summary>
        public int[] DateColumns = null;

		public ListViewEx()
		{
			ColumnClick += new ColumnClickEventHandler(this.ListViewEx_ColumnClick);
		}

		public void CopyToClipboard()
		{
			CopyToClipboard(this);
		}

		public static void CopyToClipboard(System.Windows.Forms.ListView lstView)
		{
			string strOutput = "";

			bool bFirstTime = true;

			foreach (ColumnHeader objColumnHeader in lstView.Columns)
			{
				if (bFirstTime==false)
					strOutput = strOutput + "\t";

				strOutput = strOutput + objColumnHeader.Text;

				bFirstTime = false;
			}

			strOutput = strOutput + "\n";

			foreach (ListViewItem objListViewItem in lstView.Items)
			{
				// i tracks the subitem position so tabs go between fields but never before the
				// first one, which holds the item's own text.
				int i=1;
				foreach (ListViewItem.ListViewSubItem objListViewSubItem in objListViewItem.SubItems)
				{
					if (i > 1)
						strOutput += "\t";

					strOutput += objListViewSubItem.Text;

					i++;
				}

				strOutput = strOutput + "\n";
			}

			Clipboard.SetDataObject(strOutput);
		}

		public bool IsDateColumn(int iColumn)
		{
			return (DateColumns == null) ? false : Array.IndexOf(DateColumns, iColumn) >= 0;
		}
		
		public void Sort(int iColumn, bool bAscending)
		{
			// Assigning this comparer already sorts once, in the opposite direction; the click
			// handler then replaces it and sorts again.
			ListViewItemSorter = new ListViewItemComparer(iColumn, !bAscending, IsDateColumn(iColumn));
			// Passing null as sender goes through the click handler, which flips the direction of
			// the column just set, so the sort ends in the direction given here.
			ListViewEx_ColumnClick(null, new ColumnClickEventArgs(iColumn));
		}

		private void ListViewEx_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			// Example: clicking column 2 while it is sorted ascending gives descending. Clicking
			// column 3 afterwards starts at ascending.
			bool bAscending = true;
			
			if (ListViewItemSorter!=null)
			{
				if ((ListViewItemSorter as ListViewItemComparer).Column == e.Column)
				{
					bAscending = !(ListViewItemSorter as ListViewItemComparer).Ascending;
				}
			}

			// Assigning ListViewItemSorter makes the ListView re-sort its items with the new
			// comparer.
			ListViewItemSorter = new ListViewItemComparer(e.Column, bAscending, IsDateColumn(e.Column));
		}

		public class ListViewItemComparer : IComparer {

			public readonly int Column;
			public readonly bool Ascending = true;
		    public readonly bool DateSort;
    
			public ListViewItemComparer() : this(0, true, false) { }
    
			public ListViewItemComparer(int iColumn, bool bAscending, bool bDateSort) {
				Column = iColumn;
				Ascending = bAscending;
				DateSort = bDateSort;
			}
    
			public int Compare(object x, object y) 
			{
				int Result = 0;

				if (DateSort)
				{
					// Date columns need text that DateTime.Parse accepts under the current
					// culture; any other text makes Parse throw during the sort.
					DateTime d0 = DateTime.Parse((x as ListViewItem).SubItems[Column].Text); 
					DateTime d1 = DateTime.Parse((y as ListViewItem).SubItems[Column].Text); 
					Result = DateTime.Compare(d0, d1);
				} 
				else 
				{
					// A culture-aware text comparison, so numbers sort as text: "10" comes before
					// "9".
					Result = String.Compare((x as ListViewItem).SubItems[Column].Text, 
											(y as ListViewItem).SubItems[Column].Text);
				}
                
				// Descending turns the result round, so larger values come first.
				if (!Ascending)
					Result *= -1;

				return Result;
			}
		} 

		// Call this to set up a listview with the given dataset, and handle clicking on a column

		public void PopulateFromDataSet(DataSet dsData, ArrayList arDataItems)
		{
			// Only the columns are cleared; existing items stay, and the rows are appended after
			// them.
			Columns.Clear();
			
			DataTable objDataTable = dsData.Tables[0];

			int i = 0;

			// arDataItems needs at least as many entries as the table has rows; entry i becomes
			// the Tag of the item for row i.
			foreach(DataRow objRow in objDataTable.Rows)
			{
				string[] arFields = new string[objDataTable.Columns.Count];
				
				for(int iColumnIndex = 0; iColumnIndex < objDataTable.Columns.Count; iColumnIndex++)
				{
					arFields[iColumnIndex] = objRow[iColumnIndex].ToString();
				}
				
				ListViewItem objListViewItem = Items.Add(new ListViewItem(arFields));
				// Sets the first subitem to the value already placed there from arFields[0].
				objListViewItem.Text = objRow[0].ToString();
				objListViewItem.Tag = arDataItems[i++];
			}

			foreach(DataColumn objColumn in objDataTable.Columns)
			{
				// Strings and dates align left, booleans are centred, and every other type, such
				// as numbers, aligns right; each column is 100 pixels wide.
				HorizontalAlignment enumAlignment = HorizontalAlignment.Right;
				string strDataType = objColumn.DataType.ToString().ToUpper();

				if (strDataType.IndexOf("STRING") >= 0 || strDataType.IndexOf("DATETIME") >= 0)
					enumAlignment = HorizontalAlignment.Left;
				else if (strDataType.IndexOf("BOOL") >= 0)
						enumAlignment = HorizontalAlignment.Center;
				
				Columns.Add(objColumn.ColumnName, 100, enumAlignment);
			}
		}
	}
}
