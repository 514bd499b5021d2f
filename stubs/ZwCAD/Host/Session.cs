// Stands in for the ZWCAD host program: one drawing, the plug-in's commands and a few drawing commands of its own.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Internal;
using ZwSoft.ZwCAD.Runtime;
using Exception = System.Exception;

namespace ZwCadHost
{
    /// <summary>
    /// A drawing session. Each input line is a command; while a command prompts, the next lines answer it;
    /// "quit" or the end of input stops. Own commands: POINT, LINE, PLINE, TEXT, MTEXT, BLOCK, INSERT, SELECT, LIST, ERASE.
    /// </summary>
    public class Session
    {
        readonly Dictionary<string, KeyValuePair<string, Action>> commands = new Dictionary<string, KeyValuePair<string, Action>>(StringComparer.OrdinalIgnoreCase);
        readonly List<IExtensionApplication> apps = new List<IExtensionApplication>();
        readonly TextWriter output;

        /// <summary>Opens a new drawing and makes it active.</summary>
        public Session(TextReader input, TextWriter output)
        {
            this.output = output;
            HostIO.In = input;
            HostIO.Out = output;
            Document = Application.DocumentManager.Open("Drawing" + (Application.DocumentManager.Count + 1) + ".dwg");
            Add("POINT", PointCmd); Add("LINE", LineCmd); Add("PLINE", PlineCmd); Add("TEXT", TextCmd); Add("MTEXT", MTextCmd);
            Add("BLOCK", BlockCmd); Add("INSERT", InsertCmd); Add("SELECT", SelectCmd); Add("LIST", ListCmd); Add("ERASE", EraseCmd);
        }

        public Document Document { get; }
        Editor Ed => Document.Editor;
        Database Db => Document.Database;

        /// <summary>Registers the plug-in's parameterless static [CommandMethod]s, starts its IExtensionApplications, then announces the drawing.</summary>
        public bool Load(string pluginPath)
        {
            Assembly asm;
            try { asm = Assembly.LoadFrom(pluginPath); }
            catch (Exception e) { output.WriteLine("Cannot load " + pluginPath + ": " + e.Message); return false; }
            Type[] types;
            try { types = asm.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            foreach (Type t in types)
                Guard(() =>
                {
                    // Only static methods with no parameters are registered here, and only the
                    // attribute's GlobalName is used, so its group name and CommandFlags are
                    // ignored; ZWCAD also runs instance [CommandMethod]s by creating an object of
                    // their class, and applies the flags.
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.GetParameters().Length == 0)
                            foreach (CommandMethodAttribute a in m.GetCustomAttributes(typeof(CommandMethodAttribute), false))
                                Add(a.GlobalName, () => m.Invoke(null, null));
                });
            foreach (Type t in types.Where(t => t.IsClass && !t.IsAbstract && typeof(IExtensionApplication).IsAssignableFrom(t)))
                Guard(() =>
                {
                    IExtensionApplication app = (IExtensionApplication)Activator.CreateInstance(t, true);
                    apps.Add(app);
                    app.Initialize();
                });
            Guard(() => Application.DocumentManager.Announce(Document));
            return true;
        }

        /// <summary>Runs one command line; false for "quit".</summary>
        public bool Execute(string commandLine)
        {
            string name = (commandLine ?? "").Trim();
            if (name.Length == 0) return true;
            if (name.Equals("quit", StringComparison.OrdinalIgnoreCase)) return false;
            HostIO.Fresh();
            output.WriteLine("Command: " + name);
            if (!commands.TryGetValue(name, out KeyValuePair<string, Action> c))
            {
                output.WriteLine("Unknown command \"" + name + "\".");
                return true;
            }
            int pick = Ed.PickVersion;
            Guard(() => Document.OnCommand(true, c.Key));
            Guard(c.Value);
            Guard(() => Document.OnCommand(false, c.Key));
            // A pick set that the command did not set itself is used up.
            if (Ed.PickVersion == pick && Ed.SelectImplied().Status == PromptStatus.OK) Guard(() => Ed.SetImpliedSelection(new ObjectId[0]));
            return true;
        }

        /// <summary>Runs commands from the input until "quit" or its end.</summary>
        public void Run()
        {
            string line;
            while ((line = HostIO.ReadLine()) != null && Execute(line)) { }
        }

        public void RunScript(params string[] lines)
        {
            HostIO.In = new StringReader(string.Join("\n", lines));
            Run();
        }

        public void Terminate()
        {
            foreach (IExtensionApplication app in apps) Guard(app.Terminate);
            apps.Clear();
        }

        void Add(string name, Action action)
        {
            string global = name.Substring(name.IndexOf(':') + 1).ToUpperInvariant();
            foreach (string key in new[] { name, global }.Distinct(StringComparer.OrdinalIgnoreCase))
                if (!commands.ContainsKey(key)) commands[key] = new KeyValuePair<string, Action>(global, action);
                else if (key == name) output.WriteLine("Command " + name + " is already defined.");
        }

        void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { output.WriteLine("Error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e)); }
        }

        static bool Ok(PromptResult r) => r.Status == PromptStatus.OK;

        PromptDoubleResult Number(string message, double value, bool positive) =>
            Ed.GetDouble(new PromptDoubleOptions(message + " <" + F(value) + ">: ") { DefaultValue = value, UseDefaultValue = true, AllowZero = !positive, AllowNegative = !positive });

        PromptResult Str(string message) => Ed.GetString(new PromptStringOptions(message) { AllowSpaces = true });

        void Append(Entity e)
        {
            using (Transaction tr = Db.TransactionManager.StartTransaction())
            {
                Append(e, tr);
                tr.Commit();
            }
        }

        void Append(Entity e, Transaction tr)
        {
            ((BlockTableRecord)tr.GetObject(Db.CurrentSpaceId, OpenMode.ForWrite)).AppendEntity(e);
            tr.AddNewlyCreatedDBObject(e, true);
            output.WriteLine(e.GetType().Name + " " + e.Handle + " created.");
        }

        void PointCmd()
        {
            PromptPointResult p = Ed.GetPoint("Point: ");
            if (Ok(p)) Append(new DBPoint(p.Value));
        }

        void LineCmd()
        {
            PromptPointResult a = Ed.GetPoint("First point: ");
            if (!Ok(a)) return;
            PromptPointResult b = Ed.GetPoint("Second point: ");
            if (Ok(b)) Append(new Line(a.Value, b.Value));
        }

        /// <summary>Points until an empty line; "close" closes the polyline.</summary>
        void PlineCmd()
        {
            Polyline pl = new Polyline();
            while (true)
            {
                PromptPointOptions o = new PromptPointOptions(pl.NumberOfVertices == 0 ? "Start point: " : "Next point or [Close]: ") { AllowNone = true };
                if (pl.NumberOfVertices > 1) o.Keywords.Add("Close");
                PromptPointResult r = Ed.GetPoint(o);
                if (Ok(r))
                {
                    if (pl.NumberOfVertices == 0) pl.Elevation = r.Value.Z;
                    pl.AddVertexAt(pl.NumberOfVertices, new Point2d(r.Value.X, r.Value.Y), 0, 0, 0);
                    continue;
                }
                if (r.Status == PromptStatus.Keyword) pl.Closed = true;
                else if (r.Status != PromptStatus.None) return;
                break;
            }
            if (pl.NumberOfVertices < 2) output.WriteLine("Too few points.");
            else Append(pl);
        }

        void TextCmd()
        {
            PromptPointResult p = Ed.GetPoint("Start point: ");
            if (!Ok(p)) return;
            PromptDoubleResult h = Number("Height", 2.5, true);
            if (!Ok(h)) return;
            PromptDoubleResult r = Number("Rotation angle", 0, false);
            if (!Ok(r)) return;
            PromptResult t = Str("Text: ");
            if (Ok(t)) Append(new DBText { Position = p.Value, Height = h.Value, Rotation = r.Value * Math.PI / 180, TextString = t.StringResult });
        }

        void MTextCmd()
        {
            PromptPointResult p = Ed.GetPoint("Insertion point: ");
            if (!Ok(p)) return;
            PromptDoubleResult h = Number("Height", 2.5, true);
            if (!Ok(h)) return;
            PromptResult t = Str("Text: ");
            if (Ok(t)) Append(new MText { Location = p.Value, TextHeight = h.Value, Contents = t.StringResult });
        }

        /// <summary>
        /// Name, base point, then until an empty line: handles of entities to move into the block, or
        /// "ATTDEF tag x,y[,z] [height [default value]]" for an attribute definition.
        /// </summary>
        void BlockCmd()
        {
            PromptResult n = Str("Block name: ");
            if (!Ok(n) || n.StringResult.Length == 0) return;
            using (Transaction tr = Db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)tr.GetObject(Db.BlockTableId, OpenMode.ForWrite);
                if (bt.Has(n.StringResult))
                {
                    output.WriteLine("Block " + n.StringResult + " already exists.");
                    return;
                }
                PromptPointResult b = Ed.GetPoint("Base point: ");
                if (!Ok(b)) return;
                BlockTableRecord btr = new BlockTableRecord { Name = n.StringResult, Origin = b.Value };
                bt.Add(btr);
                tr.AddNewlyCreatedDBObject(btr, true);
                while (true)
                {
                    PromptResult r = Str("Entity handles, or ATTDEF tag x,y[,z] [height [default]]: ");
                    if (!Ok(r) || r.StringResult.Length == 0) break;
                    string[] w = r.StringResult.Split(new[] { ' ' }, 5, StringSplitOptions.RemoveEmptyEntries);
                    if (!w[0].Equals("ATTDEF", StringComparison.OrdinalIgnoreCase))
                    {
                        foreach (ObjectId id in Ed.Parse(r.StringResult)) btr.AppendEntity((Entity)tr.GetObject(id, OpenMode.ForWrite));
                        continue;
                    }
                    Point3d? at = w.Length > 2 ? Editor.ParsePoint(w[2]) : null;
                    double h = 2.5;
                    if (at == null || w.Length > 3 && !double.TryParse(w[3], NumberStyles.Float, CultureInfo.InvariantCulture, out h))
                    {
                        output.WriteLine("Invalid ATTDEF.");
                        continue;
                    }
                    AttributeDefinition d = new AttributeDefinition(at.Value, w.Length > 4 ? w[4] : "", w[1], w[1], Db.Textstyle) { Height = h };
                    btr.AppendEntity(d);
                    tr.AddNewlyCreatedDBObject(d, true);
                }
                tr.Commit();
                output.WriteLine("Block " + btr.Name + " defined.");
            }
        }

        /// <summary>Name, insertion point, scale, rotation in degrees, then a value for each attribute (Enter keeps the default).</summary>
        void InsertCmd()
        {
            PromptResult n = Str("Block name: ");
            if (!Ok(n)) return;
            using (Transaction tr = Db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)tr.GetObject(Db.BlockTableId, OpenMode.ForRead);
                if (!bt.Has(n.StringResult))
                {
                    output.WriteLine("Unknown block " + n.StringResult + ".");
                    return;
                }
                BlockTableRecord btr = (BlockTableRecord)tr.GetObject(bt[n.StringResult], OpenMode.ForRead);
                PromptPointResult p = Ed.GetPoint("Insertion point: ");
                if (!Ok(p)) return;
                PromptDoubleResult s = Number("Scale factor", 1, true);
                if (!Ok(s)) return;
                PromptDoubleResult r = Number("Rotation angle", 0, false);
                if (!Ok(r)) return;
                BlockReference br = new BlockReference(p.Value, btr.ObjectId) { ScaleFactors = new Scale3d(s.Value), Rotation = r.Value * Math.PI / 180 };
                Append(br, tr);
                foreach (ObjectId id in btr)
                {
                    if (!(tr.GetObject(id, OpenMode.ForRead) is AttributeDefinition d)) continue;
                    PromptResult v = Ed.GetString(new PromptStringOptions(d.Tag + " <" + d.TextString + ">: ") { AllowSpaces = true, DefaultValue = d.TextString, UseDefaultValue = true });
                    AttributeReference a = new AttributeReference();
                    a.SetAttributeFromBlock(d, br.BlockTransform);
                    if (Ok(v)) a.TextString = v.StringResult;
                    br.AttributeCollection.AppendAttribute(a);
                    tr.AddNewlyCreatedDBObject(a, true);
                }
                tr.Commit();
            }
        }

        /// <summary>Handles (or "all") until an empty line become the pick set.</summary>
        void SelectCmd()
        {
            List<ObjectId> ids = new List<ObjectId>();
            while (true)
            {
                PromptResult r = Str("Select objects (handles or all): ");
                if (!Ok(r)) return;
                if (r.StringResult.Length == 0) break;
                ids.AddRange(Ed.Parse(r.StringResult).Where(i => !ids.Contains(i)));
            }
            Ed.SetImpliedSelection(ids.ToArray());
            output.WriteLine(ids.Count + " selected.");
        }

        void EraseCmd()
        {
            PromptSelectionResult r = Ed.GetSelection(new PromptSelectionOptions { MessageForAdding = "Select objects to erase: " });
            if (!(r.Status == PromptStatus.OK)) return;
            ObjectId[] ids = r.Value.GetObjectIds();
            using (Transaction tr = Db.TransactionManager.StartTransaction())
            {
                foreach (ObjectId id in ids) tr.GetObject(id, OpenMode.ForWrite).Erase();
                tr.Commit();
            }
            output.WriteLine(ids.Length + " erased.");
        }

        /// <summary>Every entity of model space and of each block definition.</summary>
        void ListCmd()
        {
            // The LIST command here asks nothing and lists every entity; ZWCAD's LIST first
            // prompts for the objects to list.
            using (Transaction tr = Db.TransactionManager.StartTransaction())
            {
                foreach (ObjectId bid in (BlockTable)tr.GetObject(Db.BlockTableId, OpenMode.ForRead))
                {
                    BlockTableRecord b = (BlockTableRecord)tr.GetObject(bid, OpenMode.ForRead);
                    if (b.IsLayout && bid != Db.CurrentSpaceId) continue;
                    output.WriteLine(bid == Db.CurrentSpaceId ? "Model space:" : "Block " + b.Name + " base=" + P(b.Origin) + ":");
                    foreach (ObjectId id in b) output.WriteLine("  " + Describe((Entity)tr.GetObject(id, OpenMode.ForRead), tr));
                }
                tr.Commit();
            }
        }

        string Describe(Entity e, Transaction tr)
        {
            string s = e.Handle + " " + e.GetType().Name + " layer=" + e.Layer;
            switch (e)
            {
                case DBPoint p:
                    return s + " position=" + P(p.Position);
                case Line l:
                    return s + " start=" + P(l.StartPoint) + " end=" + P(l.EndPoint);
                case Polyline p:
                    return s + " closed=" + p.Closed + " elevation=" + F(p.Elevation) + " vertices=" + string.Join(" ", Enumerable.Range(0, p.NumberOfVertices)
                        .Select(i => F(p.GetPoint2dAt(i).X) + "," + F(p.GetPoint2dAt(i).Y) + (p.GetBulgeAt(i) != 0 ? "(bulge " + F(p.GetBulgeAt(i)) + ")" : "")))
                        + " length=" + F(p.Length) + " area=" + F(p.Area);
                case AttributeDefinition a:
                    return s + " tag=" + a.Tag + Text(a);
                case DBText t:
                    return s + Text(t);
                case MText m:
                    return s + " location=" + P(m.Location) + " height=" + F(m.TextHeight) + " rotation=" + F(m.Rotation * 180 / Math.PI) + " text=\"" + m.Contents + "\"";
                case Table t:
                    return s + " position=" + P(t.Position) + " rows=" + t.Rows.Count + " columns=" + t.Columns.Count + " cells=" + string.Join("|",
                        Enumerable.Range(0, t.Rows.Count * t.Columns.Count).Select(i => t.Cells[i / t.Columns.Count, i % t.Columns.Count].TextString));
                case BlockReference b:
                    return s + " block=" + b.Name + " position=" + P(b.Position) + " scale=" + F(b.ScaleFactors.X) + "," + F(b.ScaleFactors.Y) + "," + F(b.ScaleFactors.Z)
                        + " rotation=" + F(b.Rotation * 180 / Math.PI) + string.Concat(b.AttributeCollection.Cast<ObjectId>()
                        .Select(id => (AttributeReference)tr.GetObject(id, OpenMode.ForRead)).Select(a => "\n    attribute " + a.Tag + "=" + a.TextString + " position=" + P(a.Position)));
                case RasterImage r:
                    CoordinateSystem3d o = r.Orientation;
                    return s + " file=" + (r.ImageDefId.IsNull ? "" : ((RasterImageDef)tr.GetObject(r.ImageDefId, OpenMode.ForRead)).SourceFileName)
                        + " origin=" + P(o.Origin) + " u=" + P(Point3d.Origin + o.Xaxis) + " v=" + P(Point3d.Origin + o.Yaxis) + " clipped=" + r.IsClipped
                        + (r.IsClipped && r.ClipBoundary != null ? " clip=" + string.Join(" ", r.ClipBoundary.Select(p => F(p.X) + "," + F(p.Y))) : "");
            }
            try { return s + " extents=" + P(e.GeomExtents.MinPoint) + " " + P(e.GeomExtents.MaxPoint); }
            catch (Exception) { return s; }
        }

        static string Text(DBText t) => " position=" + P(t.Position) + " height=" + F(t.Height) + " rotation=" + F(t.Rotation * 180 / Math.PI) + " text=\"" + t.TextString + "\"";
        static string P(Point3d p) => F(p.X) + "," + F(p.Y) + "," + F(p.Z);
        static string F(double d) => (Math.Round(d, 6) + 0.0).ToString("0.######", CultureInfo.InvariantCulture);
    }
}
