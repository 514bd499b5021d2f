// Stands in for the ZWCAD .NET API (ZwSoft.ZwCAD.EditorInput): prompts answered by lines of the host's input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Internal;

namespace ZwSoft.ZwCAD.EditorInput
{
    public enum PromptStatus { None = 5000, OK = 5100, Error = -5001, Cancel = -5002, Keyword = -5005 }

    public class Keyword
    {
        internal Keyword(string globalName, string localName) { GlobalName = globalName; LocalName = localName; }
        public string GlobalName { get; }
        public string LocalName { get; }
        public string DisplayName => LocalName;
    }

    public class KeywordCollection : IEnumerable
    {
        readonly List<Keyword> list = new List<Keyword>();
        public void Add(string globalAndLocalName) => Add(globalAndLocalName, globalAndLocalName);
        public void Add(string globalName, string localName) => list.Add(new Keyword(globalName, localName));
        public string Default { get; set; }
        public int Count => list.Count;
        public IEnumerator GetEnumerator() => list.GetEnumerator();

        /// <summary>The global name of the keyword typed in full or by a unique beginning, case-insensitive.</summary>
        internal string Match(string s)
        {
            Keyword k = list.FirstOrDefault(x => Is(x, s, false));
            if (k == null && list.Count(x => Is(x, s, true)) == 1) k = list.First(x => Is(x, s, true));
            return k?.GlobalName;
        }
        static bool Is(Keyword k, string s, bool prefix) => new[] { k.GlobalName, k.LocalName }.Any(n =>
            n != null && (prefix ? n.StartsWith(s, StringComparison.OrdinalIgnoreCase) : n.Equals(s, StringComparison.OrdinalIgnoreCase)));
    }

    public abstract class PromptOptions
    {
        protected PromptOptions(string message) { Message = message; }
        public string Message { get; set; }
        public KeywordCollection Keywords { get; } = new KeywordCollection();
        public bool AppendKeywordsToMessage { get; set; } = true;
        internal bool None;
        internal string Text
        {
            get
            {
                string m = Message ?? "";
                if (Keywords.Count > 0 && AppendKeywordsToMessage && !m.Contains("["))
                    m = m.TrimEnd(' ', ':') + " [" + string.Join("/", Keywords.Cast<Keyword>().Select(k => k.DisplayName)) + "]: ";
                if (Keywords.Default != null) m = m.TrimEnd(' ', ':') + " <" + Keywords.Default + ">: ";
                return m;
            }
        }
    }

    public class PromptCornerOptions : PromptOptions
    {
        /// <summary>
        /// The base point is dropped here, whereas ZWCAD keeps it as the options' BasePoint for the
        /// rubber-band corner.
        /// </summary>
        public PromptCornerOptions(string message, Point3d basePoint) : base(message) { }
        public bool AllowNone { set => None = value; }
    }

    public class PromptPointOptions : PromptCornerOptions
    {
        public PromptPointOptions(string message) : base(message, Point3d.Origin) { }
    }

    public class PromptEntityOptions : PromptOptions
    {
        internal readonly List<KeyValuePair<Type, bool>> Allowed = new List<KeyValuePair<Type, bool>>();
        internal string Reject;
        public PromptEntityOptions(string message) : base(message) { }
        public void SetRejectMessage(string message) => Reject = message;
        /// <summary>
        /// Classes are accepted in any order here; ZWCAD, like AutoCAD, throws unless
        /// SetRejectMessage was called first.
        /// </summary>
        public void AddAllowedClass(Type type, bool exactMatch) => Allowed.Add(new KeyValuePair<Type, bool>(type, exactMatch));
    }

    public abstract class PromptNumericalOptions : PromptOptions
    {
        protected PromptNumericalOptions(string message) : base(message) { }
        public bool AllowZero { get; set; } = true;
        public bool AllowNegative { get; set; } = true;
        public bool UseDefaultValue { get; set; }
    }

    public class PromptDoubleOptions : PromptNumericalOptions
    {
        public PromptDoubleOptions(string message) : base(message) { }
        public double DefaultValue { get; set; }
    }

    public class PromptStringOptions : PromptOptions
    {
        public PromptStringOptions(string message) : base(message) { }
        public bool AllowSpaces { get; set; }
        public string DefaultValue { get; set; }
        public bool UseDefaultValue { get; set; }
    }

    public class PromptKeywordOptions : PromptOptions
    {
        public PromptKeywordOptions(string messageAndKeywords) : base(messageAndKeywords) { }
        /// <summary>The keywords are the space-separated global names.</summary>
        public PromptKeywordOptions(string messageAndKeywords, string globalKeywords) : base(messageAndKeywords)
        {
            foreach (string k in globalKeywords.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)) Keywords.Add(k);
        }
        public bool AllowNone { set => None = value; }
        public bool AllowArbitraryInput { get; set; }
    }

    public class PromptSelectionOptions : PromptOptions
    {
        public PromptSelectionOptions() : base(null) { }
        public string MessageForAdding { get; set; }
        public bool SingleOnly { get; set; }
    }

    public class PromptResult
    {
        internal PromptResult(PromptStatus status, string stringResult) { Status = status; StringResult = stringResult; }
        public PromptStatus Status { get; }
        public string StringResult { get; }
    }

    public class PromptPointResult : PromptResult
    {
        internal PromptPointResult(PromptStatus status, string s, Point3d value) : base(status, s) { Value = value; }
        public Point3d Value { get; }
    }

    public class PromptEntityResult : PromptResult
    {
        internal PromptEntityResult(PromptStatus status, string s, ObjectId id) : base(status, s) { ObjectId = id; }
        public ObjectId ObjectId { get; }
    }

    public class PromptDoubleResult : PromptResult
    {
        internal PromptDoubleResult(PromptStatus status, string s, double value) : base(status, s) { Value = value; }
        public double Value { get; }
    }

    public abstract class SelectionSet
    {
        public abstract ObjectId[] GetObjectIds();
    }

    class IdSelectionSet : SelectionSet
    {
        readonly ObjectId[] ids;
        internal IdSelectionSet(ObjectId[] ids) { this.ids = ids; }
        public override ObjectId[] GetObjectIds() => (ObjectId[])ids.Clone();
    }

    public class PromptSelectionResult
    {
        internal PromptSelectionResult(PromptStatus status, ObjectId[] ids)
        {
            Status = status;
            if (ids != null) Value = new IdSelectionSet(ids);
        }
        public PromptStatus Status { get; }
        public SelectionSet Value { get; }
    }

    /// <summary>
    /// The command line. Each prompt writes its message to the host's output and reads one line:
    /// a point as x,y[,z], an entity by its hex handle, a selection as handles or "all", a keyword by name;
    /// an empty line is Enter, "*cancel*" or ESC is Escape, and the end of input cancels.
    /// </summary>
    public sealed class Editor
    {
        ObjectId[] pick = new ObjectId[0];
        ViewTableRecord view = new ViewTableRecord { CenterPoint = Point2d.Origin, Width = 100, Height = 75 };
        internal Editor(Document document) { Document = document; }
        internal int PickVersion;
        public Document Document { get; }
        public Matrix3d CurrentUserCoordinateSystem { get; set; } = Matrix3d.Identity;

        public void WriteMessage(string message)
        {
            HostIO.Out.Write(message);
            if (message.Length > 0) HostIO.Open = message[message.Length - 1] != '\n';
        }

        /// <summary>
        /// Both do nothing in this stub, whereas in ZWCAD UpdateScreen redraws the screen and Regen
        /// regenerates the drawing.
        /// </summary>
        public void UpdateScreen() { }
        public void Regen() { }
        public ViewTableRecord GetCurrentView() => new ViewTableRecord { CenterPoint = view.CenterPoint, Width = view.Width, Height = view.Height };
        public void SetCurrentView(ViewTableRecord value) => view = new ViewTableRecord { CenterPoint = value.CenterPoint, Width = value.Width, Height = value.Height };

        public PromptPointResult GetPoint(string message) => GetPoint(new PromptPointOptions(message));
        public PromptPointResult GetPoint(PromptPointOptions options) => GetCorner(options);
        public PromptPointResult GetCorner(PromptCornerOptions options) => Ask(options, (st, k) => new PromptPointResult(st, k, default(Point3d)),
            s => ParsePoint(s) is Point3d p ? new PromptPointResult(PromptStatus.OK, null, p) : Bad<PromptPointResult>("Invalid point."));

        public PromptEntityResult GetEntity(PromptEntityOptions options) => Ask(options, (st, k) => new PromptEntityResult(st, k, ObjectId.Null), s =>
        {
            ObjectId[] ids = Parse(s);
            if (ids.Length != 1 || s.Trim().Equals("all", StringComparison.OrdinalIgnoreCase)) return Bad<PromptEntityResult>("Nothing selected.");
            Type t = ids[0].GetObject(OpenMode.ForRead).GetType();
            if (options.Allowed.Count > 0 && !options.Allowed.Any(a => a.Value ? t == a.Key : a.Key.IsAssignableFrom(t)))
                return Bad<PromptEntityResult>(options.Reject ?? "Invalid selection.");
            return new PromptEntityResult(PromptStatus.OK, null, ids[0]);
        });

        public PromptDoubleResult GetDouble(PromptDoubleOptions options) => Ask(options, (st, k) =>
            st == PromptStatus.None && options.UseDefaultValue ? new PromptDoubleResult(PromptStatus.OK, null, options.DefaultValue) : new PromptDoubleResult(st, k, 0), s =>
            double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) && Check(options, d) ? new PromptDoubleResult(PromptStatus.OK, null, d) : Bad<PromptDoubleResult>("Requires a valid number."));

        /// <summary>
        /// AllowSpaces is ignored and the whole line is taken, whereas ZWCAD ends the string at the
        /// first space when AllowSpaces is false.
        /// </summary>
        public PromptResult GetString(PromptStringOptions options)
        {
            string s = Read(options);
            if (s == null || IsCancel(s)) return new PromptResult(PromptStatus.Cancel, null);
            return new PromptResult(PromptStatus.OK, s.Length == 0 && options.UseDefaultValue ? options.DefaultValue : s);
        }

        public PromptResult GetKeywords(PromptKeywordOptions options)
        {
            while (true)
            {
                string s = Read(options);
                if (s == null || IsCancel(s)) return new PromptResult(PromptStatus.Cancel, null);
                if (s.Length == 0)
                    return options.Keywords.Default != null ? new PromptResult(PromptStatus.OK, options.Keywords.Default)
                        : new PromptResult(options.None ? PromptStatus.None : PromptStatus.Cancel, null);
                string k = options.Keywords.Match(s);
                if (k != null || options.AllowArbitraryInput) return new PromptResult(PromptStatus.OK, k ?? s);
                Say("Invalid option keyword.");
            }
        }

        /// <summary>Returns the implied selection when there is one; otherwise reads a line of handles, or "all".</summary>
        public PromptSelectionResult GetSelection(PromptSelectionOptions options)
        {
            if (pick.Length > 0) return new PromptSelectionResult(PromptStatus.OK, pick);
            HostIO.Fresh();
            HostIO.Out.Write(options.MessageForAdding ?? "Select objects: ");
            string s = Echo(HostIO.ReadLine());
            if (s == null || IsCancel(s)) return new PromptSelectionResult(PromptStatus.Cancel, null);
            ObjectId[] ids = Parse(s);
            if (options.SingleOnly) ids = ids.Take(1).ToArray();
            return ids.Length > 0 ? new PromptSelectionResult(PromptStatus.OK, ids) : new PromptSelectionResult(PromptStatus.Error, null);
        }

        public PromptSelectionResult SelectAll()
        {
            ObjectId[] ids = Space().ToArray();
            return new PromptSelectionResult(ids.Length > 0 ? PromptStatus.OK : PromptStatus.Error, ids.Length > 0 ? ids : null);
        }

        public PromptSelectionResult SelectImplied() =>
            new PromptSelectionResult(pick.Length > 0 ? PromptStatus.OK : PromptStatus.Error, pick.Length > 0 ? pick : null);

        /// <summary>Sets the pick set and raises ImpliedSelectionChanged.</summary>
        public void SetImpliedSelection(ObjectId[] selectedObjects)
        {
            pick = (selectedObjects ?? new ObjectId[0]).Where(i => !i.IsNull && !i.IsErased).ToArray();
            PickVersion++;
            Document.OnImpliedSelectionChanged();
        }

        IEnumerable<ObjectId> Space() => ((BlockTableRecord)Document.Database.CurrentSpaceId.GetObject(OpenMode.ForRead)).Cast<ObjectId>();

        /// <summary>Entities of the current space named by hex handles (separated by spaces or commas), or all of them.</summary>
        internal ObjectId[] Parse(string s)
        {
            if (s.Trim().Equals("all", StringComparison.OrdinalIgnoreCase)) return Space().ToArray();
            List<ObjectId> r = new List<ObjectId>();
            foreach (string h in s.Split(new[] { ' ', ',', ';', '\t' }, StringSplitOptions.RemoveEmptyEntries))
            {
                ObjectId id = long.TryParse(h, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out long v)
                    ? Document.Database.GetObjectId(false, new Handle(v), 0) : ObjectId.Null;
                if (id.IsValid && !id.IsErased && id.GetObject(OpenMode.ForRead) is Entity e && e.OwnerId == Document.Database.CurrentSpaceId)
                {
                    if (!r.Contains(id)) r.Add(id);
                }
                else Say(h + " not found.");
            }
            return r.ToArray();
        }

        internal static Point3d? ParsePoint(string s)
        {
            string[] p = s.Split(',');
            double[] v = new double[3];
            if (p.Length < 2 || p.Length > 3) return null;
            for (int i = 0; i < p.Length; i++)
                if (!double.TryParse(p[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out v[i])) return null;
            return new Point3d(v[0], v[1], v[2]);
        }

        static bool Check(PromptNumericalOptions o, double d) => (o.AllowZero || d != 0) && (o.AllowNegative || d >= 0);
        static bool IsCancel(string s) => s.Trim().Equals("*cancel*", StringComparison.OrdinalIgnoreCase) || s.Trim().Equals("ESC", StringComparison.OrdinalIgnoreCase);
        static void Say(string message) => HostIO.Out.WriteLine(message);
        static R Bad<R>(string message) where R : class { Say(message); return null; }

        static string Echo(string s)
        {
            HostIO.Out.WriteLine(s ?? "");
            return s?.Trim();
        }

        static string Read(PromptOptions o)
        {
            HostIO.Fresh();
            HostIO.Out.Write(o.Text);
            return Echo(HostIO.ReadLine());
        }

        /// <summary>Reads until a line parses; Escape, end of input, Enter and keywords end the prompt with their status.</summary>
        static R Ask<R>(PromptOptions o, Func<PromptStatus, string, R> other, Func<string, R> parse) where R : class
        {
            while (true)
            {
                string s = Read(o);
                if (s == null || IsCancel(s)) return other(PromptStatus.Cancel, null);
                bool none = o.None || o is PromptNumericalOptions n && n.UseDefaultValue;
                if (s.Length == 0)
                    return o.Keywords.Default != null ? other(PromptStatus.Keyword, o.Keywords.Default) : other(none ? PromptStatus.None : PromptStatus.Cancel, null);
                string k = o.Keywords.Match(s);
                if (k != null) return other(PromptStatus.Keyword, k);
                R r = parse(s);
                if (r != null) return r;
            }
        }
    }
}
