// Stands in for the ZWCAD .NET API (ZwSoft.ZwCAD.DatabaseServices): the drawing database, objects and transactions.
// Transactions keep every change: Abort, or Dispose without Commit, rolls nothing back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using ZwSoft.ZwCAD.Geometry;
using Exception = ZwSoft.ZwCAD.Runtime.Exception;
using ErrorStatus = ZwSoft.ZwCAD.Runtime.ErrorStatus;

namespace ZwSoft.ZwCAD.DatabaseServices
{
    public enum OpenMode { ForRead = 0, ForWrite = 1 }

    public enum DxfCode
    {
        Text = 1, Real = 40, Int32 = 90, XTextString = 300, ExtendedDataAsciiString = 1000, ExtendedDataRegAppName = 1001
    }

    /// <summary>The database handle of an object, written in hex.</summary>
    public struct Handle
    {
        public Handle(long value) { Value = value; }
        public long Value { get; }
        public override string ToString() => Value.ToString("X");
    }

    /// <summary>Refers to an object of a database.</summary>
    public struct ObjectId
    {
        internal readonly DBObject O;
        internal ObjectId(DBObject o) { O = o; }
        public static ObjectId Null => default(ObjectId);
        public bool IsNull => O == null;
        public bool IsValid => O != null;
        public bool IsErased => O != null && O.IsErased;
        public Handle Handle => O == null ? default(Handle) : O.Handle;
        public Database Database => O?.Database;
        /// <summary>
        /// The host's ObjectId.GetObject needs an open transaction on the object's database; this
        /// stub returns the object directly when none is open.
        /// </summary>
        public DBObject GetObject(OpenMode mode) => GetObject(mode, false);
        public DBObject GetObject(OpenMode mode, bool openErased)
        {
            Transaction t = Database?.TransactionManager.TopTransaction;
            return t != null ? t.GetObject(this, mode, openErased) : Transaction.Open(this, openErased);
        }
        public static bool operator ==(ObjectId a, ObjectId b) => a.O == b.O;
        public static bool operator !=(ObjectId a, ObjectId b) => a.O != b.O;
        public override bool Equals(object o) => o is ObjectId i && i.O == O;
        public override int GetHashCode() => O == null ? 0 : O.GetHashCode();
        public override string ToString() => "(" + Handle + ")";
    }

    /// <summary>A list of object ids.</summary>
    public class ObjectIdCollection : Collection<ObjectId>
    {
        public ObjectIdCollection() { }
        public ObjectIdCollection(ObjectId[] ids) : base(new List<ObjectId>(ids)) { }
        public new int Add(ObjectId id) { base.Add(id); return Count - 1; }
    }

    /// <summary>A DXF group code with its value.</summary>
    public struct TypedValue
    {
        public TypedValue(int typeCode) : this(typeCode, null) { }
        public TypedValue(int typeCode, object value) { TypeCode = (short)typeCode; Value = value; }
        public short TypeCode { get; }
        public object Value { get; }
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0},{1})", TypeCode, Value);
    }

    /// <summary>A list of typed values (XData, Xrecord data, Lisp lists).</summary>
    public class ResultBuffer
    {
        readonly List<TypedValue> items = new List<TypedValue>();
        public ResultBuffer() { }
        public ResultBuffer(params TypedValue[] values) { items.AddRange(values); }
        public void Add(TypedValue value) => items.Add(value);
        public TypedValue[] AsArray() => items.ToArray();
        public ResultBufferEnumerator GetEnumerator() => new ResultBufferEnumerator(items);
    }

    public class ResultBufferEnumerator
    {
        readonly List<TypedValue> items;
        int i = -1;
        internal ResultBufferEnumerator(List<TypedValue> items) { this.items = items; }
        public TypedValue Current => items[i];
        public bool MoveNext() => ++i < items.Count;
    }

    public class ObjectEventArgs : EventArgs
    {
        public ObjectEventArgs(DBObject obj) { DBObject = obj; }
        public DBObject DBObject { get; }
    }

    public class ObjectErasedEventArgs : ObjectEventArgs
    {
        public ObjectErasedEventArgs(DBObject obj, bool erased) : base(obj) { Erased = erased; }
        /// <summary>False when the object is brought back.</summary>
        public bool Erased { get; }
    }

    public delegate void ObjectEventHandler(object sender, ObjectEventArgs e);
    public delegate void ObjectErasedEventHandler(object sender, ObjectErasedEventArgs e);

    /// <summary>An in-memory drawing: objects by handle, symbol tables and the named-objects dictionary.</summary>
    public class Database : IDisposable
    {
        readonly Dictionary<long, DBObject> objs = new Dictionary<long, DBObject>();
        long next = 1;

        /// <summary>
        /// Both arguments are ignored and the default tables, records and dictionaries are always
        /// built; the host builds an empty database when buildDefaultDrawing is false, ready for
        /// ReadDwgFile, while here ReadDwgFile keeps these records and adds the read entities to
        /// this model space.
        /// </summary>
        public Database(bool buildDefaultDrawing, bool noDocument)
        {
            TransactionManager = new TransactionManager();
            BlockTable bt = new BlockTable();
            BlockTableId = Add(bt, ObjectId.Null);
            LayerTableId = Add(new LayerTable(), ObjectId.Null);
            TextStyleTableId = Add(new TextStyleTable(), ObjectId.Null);
            RegAppTableId = Add(new RegAppTable(), ObjectId.Null);
            DimStyleTableId = Add(new DimStyleTable(), ObjectId.Null);
            DBDictionary nod = new DBDictionary();
            NamedObjectsDictionaryId = Add(nod, ObjectId.Null);
            nod.SetAt("ACAD_GROUP", new DBDictionary());
            CurrentSpaceId = bt.Add(new BlockTableRecord { Name = BlockTableRecord.ModelSpace });
            bt.Add(new BlockTableRecord { Name = BlockTableRecord.PaperSpace });
            Clayer = ((SymbolTable)LayerTableId.O).Add(new LayerTableRecord { Name = "0" });
            Textstyle = ((SymbolTable)TextStyleTableId.O).Add(new TextStyleTableRecord { Name = "Standard" });
            ((SymbolTable)DimStyleTableId.O).Add(new DimStyleTableRecord { Name = "Standard" });
            ((SymbolTable)RegAppTableId.O).Add(new RegAppTableRecord { Name = "ACAD" });
        }

        public TransactionManager TransactionManager { get; }
        public ObjectId CurrentSpaceId { get; }
        public ObjectId BlockTableId { get; }
        public ObjectId LayerTableId { get; }
        public ObjectId TextStyleTableId { get; }
        public ObjectId DimStyleTableId { get; }
        public ObjectId RegAppTableId { get; }
        public ObjectId NamedObjectsDictionaryId { get; }
        public ObjectId Clayer { get; set; }
        public ObjectId Textstyle { get; set; }

        public event ObjectEventHandler ObjectModified;
        public event ObjectErasedEventHandler ObjectErased;

        /// <summary>The id of the object with this handle, or Null.</summary>
        public ObjectId GetObjectId(bool createIfNotFound, Handle objHandle, int identifier) =>
            objs.TryGetValue(objHandle.Value, out DBObject o) ? o.ObjectId : ObjectId.Null;

        internal IEnumerable<DBObject> Objects => objs.Values;

        internal ObjectId Add(DBObject o, ObjectId owner)
        {
            if (o is Entity e) e.CheckLayer(this);
            o.Database = this;
            o.Handle = new Handle(next++);
            o.OwnerId = owner;
            objs[o.Handle.Value] = o;
            return o.ObjectId;
        }

        /// <summary>
        /// Reads a drawing file into this new database. The stand-in has no DWG reader: it reads the drawing
        /// written as DXF text, the POINT, LINE and LWPOLYLINE entities of its ENTITIES section into model space.
        /// </summary>
        public void ReadDwgFile(string fileName, FileShare shareMode, bool allowCPConversion, string password)
        {
            // shareMode, allowCPConversion and password are ignored.
            if (!File.Exists(fileName)) throw new Exception(ErrorStatus.FileNotFound);
            string[] l = File.ReadAllLines(fileName);
            List<KeyValuePair<int, string>> pairs = Enumerable.Range(0, l.Length / 2)
                .Select(i => new KeyValuePair<int, string>(int.Parse(l[2 * i].Trim()), l[2 * i + 1].Trim())).ToList();
            string section = null;
            for (int i = 0; i < pairs.Count; i++)
            {
                if (pairs[i].Key != 0) continue;
                int end = pairs.FindIndex(i + 1, p => p.Key == 0);
                List<KeyValuePair<int, string>> rec = pairs.GetRange(i + 1, (end < 0 ? pairs.Count : end) - i - 1);
                if (pairs[i].Value == "SECTION") section = rec.Find(p => p.Key == 2).Value;
                else if (section == "ENTITIES" && DxfEntity(pairs[i].Value, rec) is Entity e) ((BlockTableRecord)CurrentSpaceId.O).AppendEntity(e);
            }
        }

        static Entity DxfEntity(string type, List<KeyValuePair<int, string>> rec)
        {
            double D(int code, int n = 0) => rec.Where(p => p.Key == code).Select(p => double.Parse(p.Value, CultureInfo.InvariantCulture)).ElementAtOrDefault(n);
            switch (type)
            {
                case "POINT": return new DBPoint(new Point3d(D(10), D(20), D(30)));
                case "LINE": return new Line(new Point3d(D(10), D(20), D(30)), new Point3d(D(11), D(21), D(31)));
                case "LWPOLYLINE":
                    Polyline pl = new Polyline { Closed = ((int)D(70) & 1) == 1, Elevation = D(38) };
                    for (int k = 0; k < rec.Count(p => p.Key == 10); k++) pl.AddVertexAt(k, new Point2d(D(10, k), D(20, k)), 0, 0, 0);
                    return pl;
            }
            return null;
        }

        /// <summary>Defines a block of the given name from the model space of another database.</summary>
        public ObjectId Insert(string blockName, Database dataBase, bool preserveSourceDatabase)
        {
            // preserveSourceDatabase is ignored and only the source's model-space entities are
            // cloned into the new block; the host's Insert also copies the layers, styles and
            // other records those entities refer to.
            BlockTableRecord b = new BlockTableRecord { Name = blockName };
            ObjectId id = ((SymbolTable)BlockTableId.O).Add(b);
            foreach (ObjectId e in (BlockTableRecord)dataBase.CurrentSpaceId.O) b.AppendEntity((Entity)((Entity)e.O).Clone());
            return id;
        }

        /// <summary>
        /// Frees nothing: the database and its objects stay usable after Dispose, unlike the
        /// host's, whose database is deleted.
        /// </summary>
        public void Dispose() { }

        internal void OnModified(DBObject o) => ObjectModified?.Invoke(this, new ObjectEventArgs(o));

        internal void OnErased(DBObject o)
        {
            ObjectErased?.Invoke(this, new ObjectErasedEventArgs(o, o.IsErased));
            OnModified(o);
        }
    }

    /// <summary>The working database of the host.</summary>
    public static class HostApplicationServices
    {
        public static Database WorkingDatabase { get; set; }
    }

    /// <summary>Starts transactions on a database.</summary>
    public class TransactionManager
    {
        internal readonly List<Transaction> open = new List<Transaction>();
        internal TransactionManager() { }
        public Transaction StartTransaction()
        {
            Transaction t = new Transaction(this);
            open.Add(t);
            return t;
        }
        public Transaction TopTransaction => open.Count > 0 ? open[open.Count - 1] : null;
    }

    /// <summary>Opens objects; Commit raises ObjectModified for those opened for write.</summary>
    public class Transaction : IDisposable
    {
        readonly TransactionManager tm;
        readonly List<DBObject> written = new List<DBObject>();
        internal Transaction(TransactionManager tm) { this.tm = tm; }
        public DBObject GetObject(ObjectId id, OpenMode mode) => GetObject(id, mode, false, false);
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased) => GetObject(id, mode, openErased, false);
        /// <summary>
        /// forceOpenOnLockedLayer is ignored, as no layer can be locked here; the host refuses to
        /// open an entity on a locked layer for write unless that flag is set.
        /// </summary>
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased, bool forceOpenOnLockedLayer)
        {
            DBObject o = Open(id, openErased);
            if (mode == OpenMode.ForWrite) Written(o);
            return o;
        }
        /// <summary>
        /// Does nothing: the object is already in the database once appended or set, whereas the
        /// host's transaction takes ownership of it and would drop it on abort.
        /// </summary>
        public void AddNewlyCreatedDBObject(DBObject obj, bool add) { }
        public void Commit()
        {
            End();
            foreach (DBObject o in written.ToArray())
                if (!o.IsErased) o.Database?.OnModified(o);
            written.Clear();
        }
        /// <summary>
        /// Ending without Commit also skips the ObjectModified events for objects opened for write,
        /// though their changes stay.
        /// </summary>
        public void Dispose() => End();

        internal void Written(DBObject o) { if (!written.Contains(o)) written.Add(o); }
        void End() => tm.open.Remove(this);

        internal static DBObject Open(ObjectId id, bool openErased)
        {
            if (id.IsNull) throw new Exception(ErrorStatus.NullObjectId);
            if (id.IsErased && !openErased) throw new Exception(ErrorStatus.WasErased);
            return id.O;
        }
    }

    /// <summary>Base of everything stored in a database.</summary>
    public abstract class DBObject : IDisposable
    {
        List<List<TypedValue>> xd = new List<List<TypedValue>>();
        public Database Database { get; internal set; }
        public Handle Handle { get; internal set; }
        public ObjectId ObjectId => Database == null ? ObjectId.Null : new ObjectId(this);
        public ObjectId OwnerId { get; internal set; }
        public bool IsErased { get; private set; }
        public ObjectId ExtensionDictionary { get; private set; }

        public void CreateExtensionDictionary()
        {
            if (ExtensionDictionary.IsNull) ExtensionDictionary = Database.Add(new DBDictionary(), ObjectId);
        }

        /// <summary>XData of every application; setting it replaces the groups of the applications it names.</summary>
        public ResultBuffer XData
        {
            // Application names are not checked against the RegAppTable here; the host refuses
            // XData whose application is not registered there.
            set
            {
                List<List<TypedValue>> groups = new List<List<TypedValue>>();
                if (value != null)
                    foreach (TypedValue v in value)
                    {
                        if (v.TypeCode == (int)DxfCode.ExtendedDataRegAppName) groups.Add(new List<TypedValue>());
                        if (groups.Count > 0) groups[groups.Count - 1].Add(v);
                    }
                foreach (List<TypedValue> g in groups)
                {
                    int i = xd.FindIndex(x => Same(x, (string)g[0].Value));
                    if (i < 0) { if (g.Count > 1) xd.Add(g); }
                    else if (g.Count > 1) xd[i] = g;
                    else xd.RemoveAt(i);
                }
            }
        }

        public ResultBuffer GetXDataForApplication(string applicationName)
        {
            List<TypedValue> g = xd.Find(x => Same(x, applicationName));
            return g == null ? null : new ResultBuffer(g.ToArray());
        }

        static bool Same(List<TypedValue> g, string app) => string.Equals((string)g[0].Value, app, StringComparison.OrdinalIgnoreCase);

        public void Erase() => Erase(true);
        public void Erase(bool erasing)
        {
            if (IsErased == erasing) return;
            IsErased = erasing;
            Database?.OnErased(this);
        }

        /// <summary>A copy outside any database; adding it gives it a new handle.</summary>
        public virtual object Clone()
        {
            DBObject o = (DBObject)MemberwiseClone();
            o.Database = null;
            o.Handle = default(Handle);
            o.OwnerId = ObjectId.Null;
            o.IsErased = false;
            o.ExtensionDictionary = ObjectId.Null;
            o.xd = xd.ConvertAll(g => new List<TypedValue>(g));
            o.CopyParts();
            return o;
        }

        internal virtual void CopyParts() { }

        public void Dispose() { }
    }

    /// <summary>A dictionary of objects by name, case-insensitive.</summary>
    public class DBDictionary : DBObject, IEnumerable
    {
        SortedDictionary<string, ObjectId> map = new SortedDictionary<string, ObjectId>(StringComparer.OrdinalIgnoreCase);
        IEnumerable<KeyValuePair<string, ObjectId>> Live => map.Where(e => !e.Value.IsErased);
        public bool Contains(string key) => map.TryGetValue(key, out ObjectId id) && !id.IsErased;
        public ObjectId GetAt(string key) => Contains(key) ? map[key] : throw new Exception(ErrorStatus.KeyNotFound);
        public ObjectId SetAt(string key, DBObject value)
        {
            if (Database == null) throw new Exception(ErrorStatus.NoDatabase);
            if (value.Database == null) Database.Add(value, ObjectId); else value.OwnerId = ObjectId;
            map[key] = value.ObjectId;
            return value.ObjectId;
        }
        public ObjectId Remove(string key)
        {
            ObjectId id = GetAt(key);
            map.Remove(key);
            return id;
        }
        public IEnumerator GetEnumerator() => Live.Select(e => new DBDictionaryEntry(e.Key, e.Value)).ToList().GetEnumerator();
        internal override void CopyParts() => map = new SortedDictionary<string, ObjectId>(map, StringComparer.OrdinalIgnoreCase);
    }

    public struct DBDictionaryEntry
    {
        public DBDictionaryEntry(string key, ObjectId value) { Key = key; Value = value; }
        public string Key { get; }
        public ObjectId Value { get; }
    }

    /// <summary>Data stored in a dictionary.</summary>
    public class Xrecord : DBObject
    {
        public ResultBuffer Data { get; set; }
    }

    /// <summary>A named set of entities, kept in the ACAD_GROUP dictionary.</summary>
    public class Group : DBObject
    {
        public string Name { get; set; }
    }

    public class SymbolTableEnumerator : IEnumerator, IDisposable
    {
        readonly List<ObjectId> ids;
        int i = -1;
        internal SymbolTableEnumerator(IEnumerable<ObjectId> ids) { this.ids = ids.Where(x => !x.IsErased).ToList(); }
        public ObjectId Current => ids[i];
        object IEnumerator.Current => Current;
        public bool MoveNext() => ++i < ids.Count;
        public void Reset() => i = -1;
        public void Dispose() { }
    }

    public class BlockTableRecordEnumerator : SymbolTableEnumerator
    {
        internal BlockTableRecordEnumerator(IEnumerable<ObjectId> ids) : base(ids) { }
    }

    /// <summary>A table of named records, case-insensitive.</summary>
    public abstract class SymbolTable : DBObject
    {
        internal readonly List<ObjectId> ids = new List<ObjectId>();
        /// <summary>
        /// Erased records are skipped, so Has, the indexer and Add's duplicate check ignore them;
        /// the host's lookup by name can find an erased record.
        /// </summary>
        SymbolTableRecord Find(string key) =>
            ids.Where(i => !i.IsErased).Select(i => (SymbolTableRecord)i.O).FirstOrDefault(r => string.Equals(r.Name, key, StringComparison.OrdinalIgnoreCase));
        public bool Has(string key) => Find(key) != null;
        public ObjectId this[string key] => (Find(key) ?? throw new Exception(ErrorStatus.KeyNotFound)).ObjectId;
        public ObjectId Add(SymbolTableRecord value)
        {
            if (Has(value.Name)) throw new Exception(ErrorStatus.DuplicateRecordName);
            ObjectId id = Database.Add(value, ObjectId);
            ids.Add(id);
            return id;
        }
        public SymbolTableEnumerator GetEnumerator() => new SymbolTableEnumerator(ids);
    }

    public abstract class SymbolTableRecord : DBObject
    {
        public string Name { get; set; }
    }

    public class BlockTable : SymbolTable { }
    public class LayerTable : SymbolTable { }
    public class TextStyleTable : SymbolTable { }
    public class RegAppTable : SymbolTable { }
    public class DimStyleTable : SymbolTable { }

    public class LayerTableRecord : SymbolTableRecord
    {
        public Colors.Color Color { get; set; } = Colors.Color.FromColorIndex(Colors.ColorMethod.ByAci, 7);
    }

    public class RegAppTableRecord : SymbolTableRecord { }

    public class TextStyleTableRecord : SymbolTableRecord
    {
        public double TextSize { get; set; }
    }

    public class DimStyleTableRecord : SymbolTableRecord
    {
        public bool Dimse1 { get; set; }
        public bool Dimse2 { get; set; }
        public bool Dimsd1 { get; set; }
        public bool Dimsd2 { get; set; }
        public string Dimblks { get; set; }
        public double Dimexo { get; set; } = 0.0625;
        public bool Dimtih { get; set; } = true;
        public bool Dimtoh { get; set; } = true;
        public double Dimtxt { get; set; } = 0.18;
        public int Dimtad { get; set; }
        public char Dimdsep { get; set; } = '.';
        public int Dimzin { get; set; }
        public int Dimdec { get; set; } = 4;
        public bool Dimtix { get; set; }
    }

    /// <summary>A view: centre and size of the visible area.</summary>
    public class ViewTableRecord : SymbolTableRecord
    {
        public Point2d CenterPoint { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
    }

    /// <summary>A block definition: a list of entities and a base point.</summary>
    public class BlockTableRecord : SymbolTableRecord, IEnumerable
    {
        internal readonly List<ObjectId> ents = new List<ObjectId>();
        public static string ModelSpace => "*Model_Space";
        public static string PaperSpace => "*Paper_Space";
        public Point3d Origin { get; set; }
        public bool IsLayout => Name != null && (Name.Equals(ModelSpace, StringComparison.OrdinalIgnoreCase) || Name.StartsWith(PaperSpace, StringComparison.OrdinalIgnoreCase));

        /// <summary>Adds the entity; one already in the database moves here from its owner.</summary>
        public ObjectId AppendEntity(Entity entity)
        {
            if (Database == null) throw new Exception(ErrorStatus.NoDatabase);
            if (entity.Database == null) Database.Add(entity, ObjectId);
            else
            {
                (entity.OwnerId.O as BlockTableRecord)?.ents.Remove(entity.ObjectId);
                entity.OwnerId = ObjectId;
            }
            ents.Add(entity.ObjectId);
            return entity.ObjectId;
        }

        /// <summary>
        /// Both flags are ignored and only references placed directly in the database are listed;
        /// the host, with directOnly false, also lists references reached through nested blocks.
        /// </summary>
        public ObjectIdCollection GetBlockReferenceIds(bool directOnly, bool forceValidity)
        {
            ObjectIdCollection r = new ObjectIdCollection();
            foreach (DBObject o in Database.Objects)
                if (o is BlockReference b && !b.IsErased && b.BlockTableRecord == ObjectId) r.Add(b.ObjectId);
            return r;
        }

        public BlockTableRecordEnumerator GetEnumerator() => new BlockTableRecordEnumerator(ents);
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>An axis-aligned 2D box.</summary>
    public struct Extents2d
    {
        public Extents2d(Point2d min, Point2d max) { MinPoint = min; MaxPoint = max; }
        public Extents2d(double minX, double minY, double maxX, double maxY) : this(new Point2d(minX, minY), new Point2d(maxX, maxY)) { }
        public Point2d MinPoint { get; }
        public Point2d MaxPoint { get; }
    }

    /// <summary>An axis-aligned 3D box.</summary>
    public struct Extents3d
    {
        public Extents3d(Point3d min, Point3d max) { MinPoint = min; MaxPoint = max; }
        public Point3d MinPoint { get; private set; }
        public Point3d MaxPoint { get; private set; }
        public void AddPoint(Point3d p)
        {
            MinPoint = new Point3d(Math.Min(MinPoint.X, p.X), Math.Min(MinPoint.Y, p.Y), Math.Min(MinPoint.Z, p.Z));
            MaxPoint = new Point3d(Math.Max(MaxPoint.X, p.X), Math.Max(MaxPoint.Y, p.Y), Math.Max(MaxPoint.Z, p.Z));
        }
        public void AddExtents(Extents3d e) { AddPoint(e.MinPoint); AddPoint(e.MaxPoint); }
    }
}
