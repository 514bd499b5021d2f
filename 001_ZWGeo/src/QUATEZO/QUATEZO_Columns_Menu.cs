/*
 * Extension methods that keep the "IDS_ColumnShow" submenu of a context menu in step with grid
 * columns. They also find and remove top-level items by key.
 */
using System.Windows.Forms;

namespace QUATEZO
{
	public static class QUATEZO_Columns_Menu
	{
		public static void Add(this ContextMenuStrip menu, ToolStripButton button, DataGridViewColumn column)
		{
			var text = column.HeaderText;
			// An empty header falls back to the column name. The resulting text becomes both the
			// caption and the lookup key.
			if (text == "")
			{
				text = column.Name;
			}
			button.Text = text;
			button.Name = text;

			var item = (ToolStripMenuItem)menu.Items["IDS_ColumnShow"];
			// If a button with the same key already exists, the new button is not added.
			if (item.DropDownItems.ContainsKey(button.Name))
				 return;

			item.DropDownItems.Add(button);
		}

		public static void Remove(this ContextMenuStrip menu, ToolStripButton button)
		{
			var item = (ToolStripMenuItem)menu.Items["IDS_ColumnShow"];
			if (item.DropDownItems.ContainsKey(button.Name))
			{
				item.DropDownItems.Remove(button);
			}
		}

		/// <summary>
		/// Searches only the top-level items, not the column submenu.
		/// </summary>
		public static bool Contains(this ContextMenuStrip menu, string button)
		{
			if(menu.Items.IndexOfKey(button) < 0)
			{
				return false;
			}
			return true;
		}

		public static void Remove(this ContextMenuStrip menu, string button)
		{
			if (menu.Contains(button))
			{
				menu.Items.RemoveByKey(button);
			}
		}
	}
}
