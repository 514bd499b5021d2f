/*
 * Keeps a WinForms DataGridView in step with ZwCAD drawing entities: block references, points,
 * groups and polylines. Each row is keyed by its hidden ID cell. For an entity row the key is the
 * entity's handle text. For a polyline vertex row it is the handle, the separator and the vertex
 * index. GetRow, SplitID and the removal and reorder routines all find rows by parsing that key.
 * Insert methods add the rows, placing a polyline's vertex rows right under it, then call the
 * matching Update to copy names, coordinates, area, length and attribute values into cells.
 * Optional columns are created when first needed, so cells are always addressed by column name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Zw=ZwSoft.ZwCAD;
using DS=DotSpatial.Data;

using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.GraphicsSystem;

using ZWGIS;
using ZWLibrary;
using Library;
using QUATEZO;

namespace QUATEZO
{
    public static class QUATEZO_Grid
    {
        /// <summary>
        /// When saved column state exists, its columns are added as they are and none of the
        /// default setup below runs, not even RowHeadersWidth. Otherwise this builds the fixed set:
        /// hidden ID, Select, Name and the three coordinate columns. Expand, Area, Length and
        /// attribute columns are added later by the Insert and Update methods.
        /// </summary>
        public static void InitColumns(this DataGridView grid)
        {
            if(QUATEZO_ColumnState_mem.IsInitialized())
            {
                foreach(DataGridViewColumn col in QUATEZO_ColumnState_mem.Get())
                    grid.Columns.Add(col);
                return;
            }
            
            grid.RowHeadersWidth=15;
            int idIndex=grid.Columns.Add(COLUMN_ID_NAME, COLUMN_ID_LABEL);
            grid.Columns[idIndex].Width=20;
            grid.Columns[idIndex].ReadOnly=true;
            grid.Columns[idIndex].DefaultCellStyle.ForeColor=ReadOnlyColor;
            // The ID column is hidden, but every lookup in this class reads it, so it must exist
            // before any row is added.
            grid.Columns[idIndex].Visible=false;
            
            int selectIndex=grid.Columns.Add(COLUMN_SELECT, QUATEZO_Txt.Get("IDS_Select_Column_Label"));
            grid.Columns[selectIndex].Width=45;
            grid.Columns[selectIndex].ReadOnly=true;
            grid.Columns[selectIndex].DefaultCellStyle.ForeColor=ReadOnlyColor;
            grid.Columns[selectIndex].DefaultCellStyle.Alignment=DataGridViewContentAlignment.MiddleCenter;
            
            int nameIndex=grid.Columns.Add(COLUMN_NAME, QUATEZO_Txt.Get("IDS_Name_Column_Header"));
            grid.Columns[nameIndex].Width=75;
            grid.Columns[nameIndex].ReadOnly=true;
            
            int xIndex=grid.Columns.Add(COLUMN_X, COLUMN_X);
            grid.Columns[xIndex].Width=80;
            // OnCellFormatting formats any column whose provider is of this type, so this provider
            // is what marks the column for coordinate formatting.
            grid.Columns[xIndex].DefaultCellStyle.FormatProvider=new QUATEZO_CoordinatesFormat();
            
            
            int yIndex=grid.Columns.Add(COLUMN_Y, COLUMN_Y);
            grid.Columns[yIndex].Width=80;
            grid.Columns[yIndex].ValueType=typeof(Double);
            grid.Columns[yIndex].DefaultCellStyle.FormatProvider=new QUATEZO_CoordinatesFormat();
            
            
            int zIndex=grid.Columns.Add(COLUMN_Z, COLUMN_Z);
            grid.Columns[zIndex].Width=55;
            grid.Columns[zIndex].ValueType=typeof(Double);
            grid.Columns[zIndex].DefaultCellStyle.FormatProvider=new QUATEZO_CoordinatesFormat();
        }
        public static bool Has(this DataGridView grid, ObjectId id)
        {
            if(GetRow(grid,id)==null)
                return false;
            return true;
        }
        /// <summary>
        /// Scans the rows in order and returns the first one whose ID cell text equals the handle
        /// text. Vertex keys carry a suffix, so only the entity's own row can match, never its
        /// vertex rows. Rows with an empty ID cell are skipped.
        /// </summary>
        public static DataGridViewRow GetRow(this DataGridView grid, ObjectId id)
        {
            for(int i=0;i<grid.Rows.Count;i++)
            {
                DataGridViewRow row=grid.Rows[i];
                DataGridViewCell cell=row.Cells[COLUMN_ID_NAME];
                if(cell.Value!=null)
                    if(cell.Value.ToString().Equals(id.Handle.ToString()))
                        return row;
            }
            return null;
        }
        /// <summary>
        /// Matches the raw key text, so it can find vertex rows when given a key built by
        /// MakePointId.
        /// </summary>
        public static DataGridViewRow GetRow(this DataGridView grid, string handle)
        {
            for(int i=0;i<grid.Rows.Count;i++)
            {
                DataGridViewRow row=grid.Rows[i];
                DataGridViewCell cell=row.Cells[COLUMN_ID_NAME];
                if(cell.Value!=null)
                    if(cell.Value.ToString().Equals(handle))
                        return row;
            }
            return null;
        }
        /// <summary>
        /// Appends a row keyed by the entity handle and returns its index, or the negative value
        /// passed on from the grid. When the Select column exists, the plain cell is swapped for a
        /// button cell, so InitColumns must have run first for the button to appear.
        /// </summary>
        static int Add(this DataGridView grid,ObjectId val)
        {
            int ret=Add(grid,val.Handle.ToString());
            if(ret<0) return ret;
            
            if(grid.Columns.Contains(COLUMN_SELECT))
            {
            DataGridViewRow row=grid.Rows[ret];
            if(row==null)
                return ret;
            DataGridViewButtonCell cell=new DataGridViewButtonCell();
            cell.Value=SELECT_LABEL;
            cell.ToolTipText=QUATEZO_Txt.Get("IDS_Find_Tooltip");
            row.Cells[COLUMN_SELECT]=cell;
            // Mono inserts a cell set this way instead of replacing it; the displaced one goes.
            if(row.Cells.Count>grid.Columns.Count) row.Cells.RemoveAt(grid.Columns[COLUMN_SELECT].Index+1);
            }
            return ret;
        }
        static int Add(this DataGridView grid,string val)
        {
            // Rows.Add appends at the end of the grid. Vertex rows use the Insert-based overload
            // instead, so that they stay under their parent.
            int i=grid.Rows.Add();
            if(i<0)
                return i;
            DataGridViewRow row=grid.Rows[i];
            grid[COLUMN_ID_NAME,row.Index].Value=val;
            return i;
        }
        
        /// <summary>
        /// Places vertex i right under the polyline row when i is 0, and right under vertex i-1
        /// otherwise. Calling it for i = 0, 1, 2 in order therefore keeps the vertices in sequence.
        /// For example, a polyline row at index 3 puts vertex 0 at 4 and vertex 1 at 5. The
        /// polyline row, and the row for i-1, must already exist.
        /// </summary>
        static int Add(this DataGridView grid, Polyline poly, int i, Zw.Geometry.Point3d px)
        {
            // 1 grid row for polyline
            int newRowIndex = GetRow(grid,poly.ObjectId).Index+1;
            if(i>0)
            {
                int prev = i-1;
                newRowIndex = GetRow(grid,poly,prev).Index+1;                
            }
            
            
            // 1 grid row for each point of polyline
            int ret=Add(grid, MakePointId(poly.ObjectId,i), newRowIndex);

            Update(grid.Rows[ret],px);
            return ret;
        }
        /// <summary>
        /// Inserts one row at the given position with the given key. Any exception is printed and
        /// reported as -1 instead of being thrown.
        /// </summary>
        static int Add(DataGridView grid, string id, int newRowIndex)
        {
            try
            {                
                grid.Rows.Insert(newRowIndex,1);
                grid[COLUMN_ID_NAME,newRowIndex].Value=id;
            }catch(Exception e)
            {
                ZWPrinter.Print(e);
                return -1;
            }
            return newRowIndex;
        }
        
        /// <summary>
        /// The row is added only when the handle has none yet, so a repeated call just refreshes
        /// the cells through Update.
        /// </summary>
        public static void Insert(this DataGridView grid, BlockReference block)
        {   
            if(GetRow(grid,block.ObjectId)==null)
            {
                Add(grid, block.ObjectId);
            }
            Update(grid,block);
        }
        public static void Insert(this DataGridView grid, DBPoint point)
        {   
            if(GetRow(grid,point.ObjectId)==null)
            {
                int row=Add(grid, point.ObjectId);
                // Localized point label. Update(DBPoint) changes only the coordinates, so this
                // label stays.
                grid.Rows[row].Cells[COLUMN_NAME].Value=QUATEZO_Txt.Get("IDS_Point");
            }
            Update(grid,point);
        }
        public static void Insert(this DataGridView grid, Group grupa)
        {
            try
            {
                // Groups get the Expand column too, though no expand button is put on their rows
                // here.
                ensureColumnExpandExist(grid);
                
                if(GetRow(grid,grupa.ObjectId)==null)
                {
                    Add(grid,grupa.ObjectId);
                    // Update below replaces this label with the group's own name.
                    GetRow(grid,grupa.ObjectId).Cells[COLUMN_NAME].Value=QUATEZO_Txt.Get("IDS_Group");
                }
                Update(grid, grupa);
            }catch(Exception e)
            {
                ZWPrinter.Print(e);
            }
        }
        /// <summary>
        /// Writes the group name into its row, and does nothing when the group has no row.
        /// </summary>
        static void Update(DataGridView grid, Group grupa)
        {
            DataGridViewRow row=grid.GetRow(grupa.ObjectId);
            if(row==null)
                return;
            row.Cells[COLUMN_NAME].Value=grupa.Name;
        }
        /// <summary>
        /// The Expand, Area and Length columns are made first because Update(Polyline) writes Area
        /// and Length cells by name, and addExpandButton needs the Expand column. A new polyline
        /// gets its own row followed by one row per vertex; an existing one is only refreshed.
        /// Errors are printed, not thrown.
        /// </summary>
        public static void Insert(this DataGridView grid, Polyline polyline)
        {
            try
            {
                ensureColumnExpandExist(grid);
                ensureColumnAreaExist(grid);
                ensureColumnLengthExist(grid);
                
                DataGridViewRow row=grid.GetRow(polyline.ObjectId);
                if(row==null)
                {
                    int rowIndex=Add(grid,polyline.ObjectId);
                    row=grid.Rows[rowIndex];
                    row.Cells[COLUMN_NAME].Value=QUATEZO_Txt.Get("IDS_Polyline");
                    
                    for(int i=0;i<polyline.NumberOfVertices;i++)
                    {
                        Add(grid,polyline, i, polyline.GetPoint3dAt(i));
                    }
                    // The button is set after the vertex rows exist. Clicking it toggles those
                    // rows through OnCellClick.
                    addExpandButton(grid,row);
                }
                Update(grid,polyline);
            }
            catch(Exception e)
            {
                ZWPrinter.Print(e);
            }
        }
        /// <summary>
        /// Swaps the row's Expand cell for a button showing EXPAND_LABEL. Nothing happens when the
        /// column or the row is missing.
        /// </summary>
        static void addExpandButton(this DataGridView grid, DataGridViewRow row)
        {
            if(grid.Columns.Contains(COLUMN_EXPAND))
            {
                if(row!=null)
                {
                DataGridViewButtonCell cell=new DataGridViewButtonCell();
                cell.Value=EXPAND_LABEL;
                cell.ToolTipText=QUATEZO_Txt.Get("IDS_Expand_Tooltip");
                row.Cells[COLUMN_EXPAND]=cell;
                // Mono inserts a cell set this way instead of replacing it; the displaced one goes.
                if(row.Cells.Count>grid.Columns.Count) row.Cells.RemoveAt(grid.Columns[COLUMN_EXPAND].Index+1);
                }
            }
        }
        /// <summary>
        /// The column is added only once; later calls return at once. Length is computed from the
        /// drawing, so the column is read-only.
        /// </summary>
        static void ensureColumnLengthExist(DataGridView grid)
        {
            if(grid.Columns.Contains(COLUMN_LENGTH))
                return;
            int lengthIndex=grid.Columns.Add(COLUMN_LENGTH, QUATEZO_Txt.Get("IDS_Length_Column_Header"));
            grid.Columns[lengthIndex].Width=50;
            grid.Columns[lengthIndex].ReadOnly=true;
            grid.Columns[lengthIndex].ValueType=typeof(Double);
            grid.Columns[lengthIndex].DefaultCellStyle.FormatProvider=new QUATEZO_CoordinatesFormat();
            grid.Columns[lengthIndex].DefaultCellStyle.ForeColor=ReadOnlyColor;
        }
        static void ensureColumnAreaExist(DataGridView grid)
        {
            if(grid.Columns.Contains(COLUMN_AREA))
                return;
            int areaIndex=grid.Columns.Add(COLUMN_AREA, QUATEZO_Txt.Get("IDS_Area_Column_Header"));
            grid.Columns[areaIndex].Width=50;
            grid.Columns[areaIndex].ReadOnly=true;
            grid.Columns[areaIndex].ValueType=typeof(Double);
            grid.Columns[areaIndex].DefaultCellStyle.FormatProvider=new QUATEZO_CoordinatesFormat();
            grid.Columns[areaIndex].DefaultCellStyle.ForeColor=ReadOnlyColor;
        }
        /// <summary>
        /// The column is inserted at index 1 rather than appended, which puts it right after the ID
        /// column and ahead of Select. Every later column shifts by one, which is why cells are
        /// addressed by name throughout.
        /// </summary>
        static void ensureColumnExpandExist(DataGridView grid)
        {
            if(grid.Columns.Contains(COLUMN_EXPAND))
                return;
            DataGridViewColumn col=new DataGridViewTextBoxColumn();
            col.Name=COLUMN_EXPAND;
            col.HeaderText="";
            col.Width=30;
            col.ReadOnly=true;
            col.DefaultCellStyle.Alignment=DataGridViewContentAlignment.MiddleCenter;
            int columnIndex=1;
            grid.Columns.Insert(columnIndex,col);
        }
        
        /// <summary>
        /// Opens the entity in its own transaction on the active document and hands it to the typed
        /// Update; with no active document nothing happens. Entity types other than the four
        /// handled are ignored. The transaction is committed in finally even if the typed Update
        /// threw, and errors at either level are printed, not thrown.
        /// </summary>
        public static void Update(this DataGridView grid, ObjectId id)
        {
            Document doc=Zw.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            if(doc==null)
                return;
            
            Zw.DatabaseServices.TransactionManager tr_man=doc.Database.TransactionManager;
            if(tr_man==null)
                return;
            
            try
            {
            using(Transaction tr=tr_man.StartTransaction())
            {
                try{
                Entity entity=tr.GetObject(id,OpenMode.ForRead) as Entity;
                if(entity is BlockReference)
                {
                    grid.Update(entity as BlockReference);
                }
                else if(entity is AttributeReference)
                {
                    grid.Update(entity as AttributeReference);
                }
                else if(entity is Polyline)
                {
                    grid.Update(entity as Polyline);
                }
                else if(entity is DBPoint)
                {
                    grid.Update(entity as DBPoint);
                }
                }catch(Exception e) { ZWPrinter.Print(e);}
                finally { tr.Commit();}
            }
            }catch(Exception e)
            {
                ZWPrinter.Print(e);                    
            }
        }
        
        /// <summary>
        /// Same dispatch as above for an object the caller already has open, so no transaction is
        /// started here.
        /// </summary>
        public static void Update(this DataGridView grid, DBObject obj)
        {
            try
            {
                if(obj is BlockReference)
                    grid.Update(obj as BlockReference);
                else if(obj is AttributeReference)
                    grid.Update(obj as AttributeReference);
                else if(obj is Polyline)
                    grid.Update(obj as Polyline);
                else if(obj is DBPoint)
                    grid.Update(obj as DBPoint);
            } catch(Exception e)
            {
                ZWPrinter.Print(e);
            }
            
        }
        /// <summary>
        /// Each attribute tag becomes its own column, created on first use with read-only cells; the
        /// cell for this block is made editable.
        /// </summary>
        public static void Update(this DataGridView grid, AttributeReference attribute)
        {
            // Attribute values go on the owning block's row, so attributes of blocks that are not
            // in the grid are ignored.
            DataGridViewRow row=grid.GetRow(attribute.OwnerId);
            if(row==null)
                return;
            
            
            string attributeName=attribute.Tag;
            
            // Tags equal to a built-in column name, ignoring case (such as "x" or "name"), are
            // skipped, so an attribute can never overwrite coordinates or the key.
            if( IsReservedColumn(attributeName) )
                return;
            
            
            if(!grid.Columns.Contains(attributeName))
            {
                // The tag is both the column's name and its header, so a later Update for another
                // block with the same tag reuses this column.
                int columnIndex=grid.Columns.Add(attributeName,attributeName);
                // The other rows' cells are made read-only, not the column, which would keep the
                // cell below read-only too under Mono.
                foreach(DataGridViewRow r in grid.Rows) r.Cells[columnIndex].ReadOnly=true;
            }
            grid[attributeName, row.Index].Value=attribute.TextString;
            // Only cells that hold an attribute value are editable; the other rows in an attribute
            // column stay read-only.
            grid[attributeName, row.Index].ReadOnly=false;
        }
        static bool IsReservedColumn(string name)
        {
            string[] reserved = new string[]{
                COLUMN_ID_NAME,COLUMN_NAME,COLUMN_X,COLUMN_Y,COLUMN_Z,COLUMN_EXPAND,COLUMN_LENGTH,COLUMN_AREA,COLUMN_SELECT };
            foreach(var r in reserved)
                if(String.Equals(r,name,StringComparison.OrdinalIgnoreCase))
                    return true;
            return false;
        }
        
        /// <summary>
        /// Every row whose ID cell text equals the point's handle gets the point's position. Each
        /// row's ID cell must hold a value.
        /// </summary>
        public static void Update(this DataGridView grid, DBPoint point)
        {
            foreach(DataGridViewRow row in grid.Rows)
            {
                if(row.Cells[COLUMN_ID_NAME].Value.ToString().Equals(point.ObjectId.Handle.ToString()))
                {
                    Update(row,point.Position);
                }
            }
        }
        /// <summary>
        /// For the polyline's own row, writes area and length as text. It then makes sure each
        /// vertex 0..n-1 has a row, adding any missing one under its predecessor, and copies that
        /// vertex's coordinates. Finally, vertex rows with an index of n or more are removed. For
        /// example, a polyline that had 5 vertices and now has 3 keeps rows _0 to _2 and loses _3
        /// and _4.
        /// </summary>
        public static void Update(this DataGridView grid, Polyline polyline)
        {
            foreach(DataGridViewRow row in grid.Rows)
            {
                if(row.Cells[COLUMN_ID_NAME].Value.ToString().Equals(polyline.ObjectId.Handle.ToString()))
                {
                    row.Cells[COLUMN_AREA].Value=polyline.Area.ToString();
                    row.Cells[COLUMN_LENGTH].Value=polyline.Length.ToString();
                    int n=polyline.NumberOfVertices;
                    for(int i=0;i<n;i++)
                    {
                        DataGridViewRow vertexRow=grid.GetRow(polyline,i);
                        if(vertexRow==null)
                        {
                            Add(grid,polyline, i, polyline.GetPoint3dAt(i));
                            vertexRow=grid.GetRow(polyline,i);
                            if(vertexRow==null)
                            {
                                // If a vertex row still can't be found after adding it, the
                                // refresh stops for the rest of this polyline.
                                ZWPrinter.Print("there is no row for this point");
                                return;
                            }
                        }
                        Update(vertexRow,polyline.GetPoint3dAt(i));
                    }
                    int numberOfVertices=polyline.NumberOfVertices;
                    //remove obsolete points
                    for(int i=0;i<grid.Rows.Count;i++)
                    {
                        DataGridViewRow gridRow=grid.Rows[i];
                        string handle=grid.GetHandle(gridRow.Index);
                        if(handle=="")
                            continue;
                        // The polyline's own row parses to point index -1, so it never passes the
                        // removal test below.
                        if(handle.Equals(polyline.Handle.ToString()))
                        {
                            if(grid.GetPointIndex(gridRow)>=numberOfVertices)
                            {
                                // The next row moves up into index i, so i is read again.
                                grid.Rows.Remove(gridRow);
                                i--;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Stores raw doubles; the text shown comes from OnCellFormatting.
        /// </summary>
        public static void Update(this DataGridViewRow row, Zw.Geometry.Point3d px)
        {
            row.Cells[COLUMN_X].Value=px.X;
            row.Cells[COLUMN_Y].Value=px.Y;
            row.Cells[COLUMN_Z].Value=px.Z;
        }
        public static DataGridViewRow GetRow(this DataGridView grid, Polyline poly, int index)
        {
            return grid.GetRow(MakePointId(poly.ObjectId,index));
        }
        /// <summary>
        /// Builds a vertex key from the handle text, the separator and the index. For example,
        /// handle H and index 4 give "H_4". SplitID reverses this.
        /// </summary>
        public static string MakePointId(ObjectId id, int i)
        {
            return MakePointId(id.Handle.ToString(),i);
        }
        static string MakePointId(string handle, int i)
        {
            return handle+COLUMN_ID_SEPARATOR+i.ToString();
        }
        /// <summary>
        /// Sets the name and insertion point on the block's row, then refreshes each attribute by
        /// id. Each attribute goes through Update(ObjectId), so it is opened in its own transaction
        /// and may add an attribute column.
        /// </summary>
        public static void Update(this DataGridView grid, BlockReference block)
        {
            foreach(DataGridViewRow row in grid.Rows)
            {
                if(row.Cells[COLUMN_ID_NAME].Value.ToString().Equals(block.ObjectId.Handle.ToString()))
                {
                    grid[COLUMN_NAME,row.Index].Value=block.Name;
                    Update(row, block.Position);
                    foreach(ObjectId aref in block.AttributeCollection)
                        grid.Update(aref);
                }
            }
        }
        /// <summary>
        /// Clears any earlier selection first, so a null or empty collection leaves nothing
        /// selected. Only rows keyed by a whole handle match, so vertex rows are never selected
        /// this way.
        /// </summary>
        public static void Select(this DataGridView grid, ObjectIdCollection items)
        {
            grid.ClearSelection();
            if(items==null)
                return;
            
            foreach(ObjectId id in items)
            {
                DataGridViewRow row=grid.GetRow(id);
                if(row != null)
                {
                    row.Selected=true;
                }
            }
        }

        /// <summary>
        /// Meant for the grid's CellFormatting event. Columns are picked by the type of their
        /// format provider, not by name. Setting FormattingApplied stops the grid from formatting
        /// the value again.
        /// </summary>
        public static void OnCellFormatting(this DataGridView grid, object sender, DataGridViewCellFormattingEventArgs e)
        {
            if(grid.Columns[e.ColumnIndex].DefaultCellStyle.FormatProvider is QUATEZO_CoordinatesFormat)
            {
                e.Value=QUATEZO_CoordinatesFormat.Format(e.Value);
                e.FormattingApplied=true;
            }
        }
        public static void OnCellClick(this DataGridView grid, object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks arrive with index -1 and are ignored.
            if(e.RowIndex<0 || e.ColumnIndex<0)
                return;
            var cell=grid.Rows[e.RowIndex].Cells[e.ColumnIndex];
            if(cell is DataGridViewButtonCell)
            {
                // The indexer gives null when no Expand column exists yet. Clicks on Select
                // buttons fall through and do nothing here.
                DataGridViewColumn col=grid.Columns[COLUMN_EXPAND];
                if(col==null)
                    return;
                if(e.ColumnIndex==col.Index)
                {
                    grid.ExpandCollapseCoordinates(e);
                    return;
                }
            }
        }
        /// <summary>
        /// Toggles every row below the clicked one whose key starts with the clicked key plus the
        /// separator, which are that entity's vertex rows. Each row is flipped on its own, so
        /// vertices that were in mixed states stay mixed. The scan runs to the last row, relying on
        /// the key prefix rather than on position.
        /// </summary>
        public static void ExpandCollapseCoordinates(this DataGridView grid, DataGridViewCellEventArgs e)
        {
            string id=grid.Rows[e.RowIndex].Cells[COLUMN_ID_NAME].Value.ToString();
            for(int i=e.RowIndex+1; i<grid.Rows.Count;i++)
            {
                if(grid.Rows[i].Cells[COLUMN_ID_NAME].Value.ToString().StartsWith(id+COLUMN_ID_SEPARATOR,StringComparison.InvariantCulture))
                {
                    grid.Rows[i].Visible=!grid.Rows[i].Visible;
                }
            }
        }
        /// <summary>
        /// Flips the visibility of every vertex row at once, across all polylines.
        /// </summary>
        public static void ExpandCollapseCoordinates(this DataGridView grid)
        {
            foreach(DataGridViewRow row in grid.Rows)
            {
                string val=row.Cells[COLUMN_ID_NAME].Value.ToString();
                if(val.Contains(COLUMN_ID_SEPARATOR))
                {
                    row.Visible=!row.Visible;
                }
            }
        }
        /// <summary>
        /// Meant for the SortCompare event. When both values parse as numbers, they are compared as
        /// numbers, so "9" sorts before "10" even though text order would put "10" first. If either
        /// value is null or not numeric, Handled stays false and the grid uses its default
        /// comparison.
        /// </summary>
        public static void NumericSorter(this DataGridView grid, object sender, DataGridViewSortCompareEventArgs e)
        {
        	if(e.CellValue1==null)
        		return;
        	if(e.CellValue2==null)
        		return;
        	try
        	{
        	if(!e.CellValue1.ToString().IsNumeric(new QUATEZO_CoordinatesFormat()) )
        		return;
        	if(!e.CellValue2.ToString().IsNumeric(new QUATEZO_CoordinatesFormat()) )
        		return;
        	
        	Double v1=Convert.ToDouble(e.CellValue1.ToString(),new QUATEZO_CoordinatesFormat());
        	Double  v2=Convert.ToDouble(e.CellValue2.ToString(),new QUATEZO_CoordinatesFormat());
        	e.SortResult = v1.CompareTo(v2);
        	e.Handled=true;
        	}catch(Exception exc)
        	{
        		ZWPrinter.Print(exc);
        	}
        }
        
        
        /////////////////////
        //  column helpers
        /////////////////////
        
        
        public static string GetHandle(this DataGridView grid, int RowIndex)
        {
            string handle;
            int PointIndex;
            SplitID(grid.Rows[RowIndex], out handle, out PointIndex);
            return handle;
        }
        /// <summary>
        /// Gives handle "" and index -1 when the row's key cell is empty.
        /// </summary>
        public static void SplitID(DataGridViewRow row, out string handle, out int PointIndex)
        {
            handle="";
            PointIndex=-1;
            if(row.Cells[QUATEZO_Grid.COLUMN_ID_NAME].Value==null)
                return;
            
            SplitID(row.Cells[QUATEZO_Grid.COLUMN_ID_NAME].Value.ToString(), out handle, out PointIndex);
        }
        /// <summary>
        /// Splits the key on the separator. "H_12" gives handle "H" and index 12, while a plain "H"
        /// gives index -1. Parts after the second are ignored, and a non-integer suffix makes
        /// Int32.Parse throw.
        /// </summary>
        public static void SplitID(string InVal, out string handle, out int PointIndex)
        {
            handle="";
            PointIndex=-1;
            string[] sep=new string[]{QUATEZO_Grid.COLUMN_ID_SEPARATOR};
            string[] parts=InVal.Split(sep,StringSplitOptions.None);
            if(parts.Length<1)
                return;
            
            handle=parts[0];
            if(parts.Length<2)
                return;
            
            PointIndex=Int32.Parse(parts[1]);
        }
        
        public static int GetPointIndex(this DataGridView grid, int RowIndex)
        {
        	return grid.GetPointIndex(grid.Rows[RowIndex]);
        }
        /// <summary>
        /// Returns -1 for an entity row, and zero or more for a vertex row.
        /// </summary>
        public static int GetPointIndex(this DataGridView grid, DataGridViewRow Row)
        {
            string handle;
            int index=-1;
            SplitID(Row, out handle, out index);
            return index;
        }
        public static void HideColumn(this DataGridView grid, int columnIndex)
        {
            grid.Columns[columnIndex].Visible=false;
        }

        /// <summary>
        /// Header text is checked on every column before any name is, and only the first match is
        /// made visible.
        /// </summary>
        public static void ShowColumnByLabel(this DataGridView grid, string label)
        {
        	foreach(DataGridViewColumn col in grid.Columns)
        	{
        		if(col.HeaderText.Equals(label))
        		{
        			col.Visible=true;
                    return;
        		}
        	}
            foreach(DataGridViewColumn col in grid.Columns)
            {
                if(col.Name.Equals(label))
                {
                    col.Visible=true;
                    return;
                }
            }
        }
        
        /// <summary>
        /// Removes the entity's own row and all its vertex rows, since both parse to the same
        /// handle. Index i is stepped back after each removal because the following row moves into
        /// that index.
        /// </summary>
        public static void Remove(this DataGridView grid, ObjectId itemToRemove)
        {
            for(int i=0;i<grid.Rows.Count;i++)
            {
                DataGridViewRow row=grid.Rows[i];
                string val=row.Cells[COLUMN_ID_NAME].Value.ToString();
                string handle=itemToRemove.Handle.ToString();
                string rowHandle;
                int pointIndex;
                SplitID(val, out rowHandle, out pointIndex);
                if(rowHandle.Equals(handle))
                {
                    grid.Rows.Remove(row);
                    i--;
                }
            }
        }
        public static void OnColumnLeftClick(this DataGridView grid, object sender, DataGridViewCellMouseEventArgs e)
        {
        }
        /// <summary>
        /// Rebuilds the row order. All rows are taken out, entity rows are put back first in their
        /// old order, and then each vertex row is inserted under its parent. A row with an empty
        /// key raises an exception, which is printed.
        /// </summary>
        public static void ReorderPolylines(this DataGridView grid)
        {
            try{
            DataGridViewRowCollection rows=grid.Rows;
            
            var allRows = new DataGridViewRow[rows.Count];
            
            for(int i = 0; i < grid.Rows.Count; i++)
            {
                allRows[i] = grid.Rows[i];
            }
            
            // The rows are held in allRows, so they can be put back after the collection is
            // emptied.
            rows.Clear();
            
            for(int i = 0; i < allRows.Length ; i++)
            {//move polylines to the front
                
                DataGridViewRow row = allRows[i];
                string handle;
                int pointIndex;
                SplitID(row.Cells[grid.Columns[COLUMN_ID_NAME].Index].Value.ToString()
                             ,out handle, out pointIndex);
                
                if(handle.Length==0)
                    throw new Exception("ReorderPolylines invalid input Exception");
                
                if(pointIndex<0)
                    rows.Add(row);
            }
            
            for(int i = 0; i < allRows.Length ; i++)
            {//move points correctly under polylines
                
                var row = allRows[i];
                string phandle;
                int pointIndex;
                SplitID(row.Cells[grid.Columns[COLUMN_ID_NAME].Index].Value.ToString()
                        ,out phandle, out pointIndex);
                
                if(phandle.Length==0)
                    throw new Exception("ReorderPolylines invalid input Exception");
                if(pointIndex>=0)
                {//its point, findk polyline and place directly under parent
                    int x=0;
                    int index=0;
                    
                    // The insertion point ends up right after the last row with the same handle
                    // and a lower point index; the parent row, with index -1, always qualifies.
                    // For example, vertices met in the order 2, 0, 1 go after the parent, then
                    // before 2, then between 0 and 2, giving 0, 1, 2. When no parent is found, the
                    // row goes to the top.
                    for(;x<rows.Count;x++)
                    {
                        string ihandle;
                        int iPointIndex;
                        SplitID(rows[x].Cells[grid.Columns[QUATEZO_Grid.COLUMN_ID_NAME].Index].Value.ToString()
                                     ,out ihandle, out iPointIndex);
                        if(phandle.Equals(ihandle))
                        if(iPointIndex<pointIndex)
                        {
                            index=x+1;
                        }
                    }
                    rows.Insert(index,row);
                }
                
            }
            }catch(Exception e)
            {
                ZWPrinter.Print(e);
            }
        }
        
        /// <summary>
        /// These names are the keys every cell lookup in this class uses, so changing one after the
        /// columns exist breaks those lookups.
        /// </summary>
        public static string COLUMN_ID_NAME="ID";
        public static string COLUMN_ID_LABEL="ID";
        public static string COLUMN_NAME="Name";
        public static string COLUMN_X="X";
        public static string COLUMN_Y="Y";
        public static string COLUMN_Z="Z";
        public static string COLUMN_EXPAND="Expand";
        public static string COLUMN_LENGTH="Length";
        public static string COLUMN_AREA="Area";
        public static string COLUMN_SELECT="Select";
        /// <summary>
        /// Separates the handle from the vertex index in row keys. MakePointId, SplitID and
        /// ExpandCollapseCoordinates all depend on it, so it must not appear in a handle's text.
        /// </summary>
        public static string COLUMN_ID_SEPARATOR="_";
        public static string EXPAND_LABEL=">";
        public static string SELECT_LABEL="[*]";
        /// <summary>
        /// Text color for cells the user can't edit.
        /// </summary>
        public static Color ReadOnlyColor=Color.DarkGray;
        static IZWLogger log=new Gis_Debug_Logger();
    }
}
