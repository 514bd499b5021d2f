/*
 * Hosts one shared grid palette inside the module's panel set and connects it both ways. Edits and
 * row picks in the grid go to the Mediator through the modifier and selector delegates, and
 * drawing changes come back through Update, Select, Insert and Remove. The constructor builds the
 * static palette only when none exists yet and the panel set is present, so later instances reuse
 * the first one. The Update and Select paths print any exception instead of throwing it. Insert
 * and Remove require that the palette was already created.
 */
using System;
using System.Windows.Forms;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.Windows;
using Exception = System.Exception;

namespace QUATEZO
{
	public class QUATEZOPalette : QUATEZO_Mediable
	{
		public QUATEZOPalette()
		{
			if (_palette == null && QUATEZO_Module_mem._panel != null)
			{
				_palette = new QUATEZO_Paleta();
				_palette.modifier = new ModificatorPointer(OnModifiedItem);
                _palette.selector = new EntitySelectorPointer(SelectEntity);
                
                QUATEZO_Module_mem._panel.Add("QUATEZO", _palette);

				// Subscribed only once, because this block runs only while the palette is still
				// null.
				QUATEZO_Module_mem._panel.StateChanged += OnPaletteClose;
			}
		}

		/// <summary>
		/// Static because it only touches the shared palette. Other panel-set state changes are
		/// ignored here.
		/// </summary>
		private static void OnPaletteClose(object sender, PaletteSetStateEventArgs e)
		{
			if (e.NewState == StateEventIndex.Hide)
			{
				_palette.OnClose();
			}
		}

		/// <summary>
		/// Passes grid edits to the Mediator, which applies them to the entity with the given
		/// handle.
		/// </summary>
		public void OnModifiedItem(string EntityHandle, string parameter, string Value)
		{
            Mediator.Modify(EntityHandle, parameter, Value);
        }
        public void SelectEntity(string EntityHandle)
        {
            Mediator.SelectEntity(EntityHandle);
        }
		public void Start()
		{
			if (QUATEZO_Module_mem.IsDisabled) return;
			// Every tab named "QUATEZO" is activated. The loop does not stop at the first match.
			for (int i = 0; i < QUATEZO_Module_mem._panel.Count; i++)
			{
				if (QUATEZO_Module_mem._panel[i].Name.Equals("QUATEZO"))
				{
					QUATEZO_Module_mem._panel.Activate(i);
				}
			}
		}

		public void Update(DBObject obj)
		{
			if (_palette == null) return;
			// The grid is found by its control name "Grid". Every method below relies on that
			// name.
			var control = (DataGridView)_palette.Controls["Grid"];
			try
			{
				QUATEZO_Grid.Update(control, obj);
			}
			catch (Exception Ex)
			{
				ZWPrinter.Print(Ex.ToString());
			}
		}

		/// <summary>
		/// Same as the DBObject overload, but it looks the row up by ObjectId.
		/// </summary>
		public void Update(ObjectId item)
		{
			if (_palette == null) return;

			var control = (DataGridView)_palette.Controls["Grid"];
			try
			{
				QUATEZO_Grid.Update(control, item);
			}
			catch (Exception ex)
			{
				ZWPrinter.Print(ex.ToString());
			}
		}

		/// <summary>
		/// Wraps a single id so that one-item and many-item selection share the same grid path.
		/// </summary>
		public void Select(ObjectId item)
		{
			ObjectIdCollection items = new ObjectIdCollection();
			items.Add(item);
			Select(items);
		}

		internal void Select(ObjectIdCollection items)
		{
			try
			{
				QUATEZO_Grid.Select((DataGridView)_palette.Controls["Grid"], items);
			}
			catch(Exception ex)
			{
				ZWPrinter.Print(ex);
			}
		}

		internal void Insert(BlockReference block)
		{
			QUATEZO_Grid.Insert((DataGridView)_palette.Controls["Grid"], block);
		}
		internal void Insert(Polyline polyline)
		{
			QUATEZO_Grid.Insert((DataGridView)_palette.Controls["Grid"], polyline);
		}
		internal void Insert(DBPoint point)
		{
			QUATEZO_Grid.Insert((DataGridView)_palette.Controls["Grid"], point);
		}
		internal void Insert(Group group)
		{
			QUATEZO_Grid.Insert((DataGridView)_palette.Controls["Grid"], group);
		}

		internal void Remove(ObjectId objectId)
		{
			QUATEZO_Grid.Remove((DataGridView)_palette.Controls["Grid"], objectId);
		}

		/// <summary>
		/// Static, so every QUATEZOPalette instance drives the same palette and grid.
		/// </summary>
		private static QUATEZO_Paleta _palette;
	}
}
