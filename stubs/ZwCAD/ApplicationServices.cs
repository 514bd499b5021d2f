// Stands in for the ZWCAD .NET API (ZwSoft.ZwCAD.ApplicationServices): the application, its documents and system variables.
using System;
using System.Collections.Generic;
using System.Globalization;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;

namespace ZwSoft.ZwCAD.ApplicationServices
{
    public class CommandEventArgs : EventArgs
    {
        internal CommandEventArgs() { }
    }

    public delegate void CommandEventHandler(object sender, CommandEventArgs e);

    public class DocumentCollectionEventArgs : EventArgs
    {
        internal DocumentCollectionEventArgs(Document document) { Document = document; }
        public Document Document { get; }
    }

    public delegate void DocumentCollectionEventHandler(object sender, DocumentCollectionEventArgs e);

    public class DocumentLock : IDisposable
    {
        internal DocumentLock() { }
        /// <summary>
        /// Locks nothing: the host's LockDocument blocks other changes to the document until the
        /// lock is disposed, while here any code may change the drawing at any time.
        /// </summary>
        public void Dispose() { }
    }

    /// <summary>An open drawing: its database, editor and Lisp symbols.</summary>
    public class Document
    {
        readonly Dictionary<string, object> lisp = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        internal Document(string name)
        {
            Name = name;
            Database = new Database(true, false);
            Editor = new Editor(this);
        }
        public string Name { get; }
        public Database Database { get; }
        public Editor Editor { get; }
        public TransactionManager TransactionManager => Database.TransactionManager;
        public DocumentLock LockDocument() => new DocumentLock();
        /// <summary>A list comes back as a ResultBuffer.</summary>
        public object GetLispSymbol(string name) => lisp.TryGetValue(name, out object v) ? v : null;
        public void SetLispSymbol(string name, object value) => lisp[name] = value is TypedValue[] a ? new ResultBuffer(a) : value;
        public event CommandEventHandler CommandEnded;
        public event EventHandler ImpliedSelectionChanged;
        internal void OnCommand(bool start, string name) { if (!start) CommandEnded?.Invoke(this, new CommandEventArgs()); }
        internal void OnImpliedSelectionChanged() => ImpliedSelectionChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>The open documents; the host opens one and makes it active.</summary>
    public class DocumentCollection
    {
        readonly List<Document> docs = new List<Document>();
        internal DocumentCollection() { }
        public Document MdiActiveDocument { get; private set; }
        public int Count => docs.Count;
        public event DocumentCollectionEventHandler DocumentCreated;
        public event DocumentCollectionEventHandler DocumentActivated;

        internal Document Open(string name)
        {
            Document d = new Document(name);
            docs.Add(d);
            MdiActiveDocument = d;
            HostApplicationServices.WorkingDatabase = d.Database;
            return d;
        }

        internal void Announce(Document d)
        {
            DocumentCreated?.Invoke(this, new DocumentCollectionEventArgs(d));
            DocumentActivated?.Invoke(this, new DocumentCollectionEventArgs(d));
        }
    }

    /// <summary>The host application.</summary>
    public static class Application
    {
        public static DocumentCollection DocumentManager => Core.Application.DocumentManager;
        public static object GetSystemVariable(string name) => Core.Application.GetSystemVariable(name);
        public static void SetSystemVariable(string name, object value) => Core.Application.SetSystemVariable(name, value);
    }
}

namespace ZwSoft.ZwCAD.ApplicationServices.Core
{
    /// <summary>The host application's documents and system variables.</summary>
    public static class Application
    {
        /// <summary>
        /// Only these names are known here, with fixed starting values; any other system variable
        /// the host has, such as ORTHOMODE, throws InvalidInput in this stub.
        /// </summary>
        static readonly Dictionary<string, object> vars = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
        {
            { "VERNUM", "26.0" }, { "CMDECHO", (short)1 }, { "PDMODE", (short)0 }, { "PDSIZE", 0.0 }, { "INSUNITS", (short)6 },
            { "TEXTSIZE", 2.5 }, { "OSMODE", (short)0 }, { "LUNITS", (short)2 }, { "LUPREC", (short)4 }, { "AUNITS", (short)0 },
            { "ANGBASE", 0.0 }, { "ANGDIR", (short)0 }, { "DIMSCALE", 1.0 }, { "LTSCALE", 1.0 }, { "FILEDIA", (short)1 },
            { "ATTREQ", (short)1 }, { "PICKFIRST", (short)1 }, { "MEASUREMENT", (short)1 }
        };

        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();

        /// <summary>CLAYER and DWGNAME come from the active drawing; an unknown name throws.</summary>
        public static object GetSystemVariable(string name)
        {
            Document d = DocumentManager.MdiActiveDocument;
            if (d != null && name.Equals("CLAYER", StringComparison.OrdinalIgnoreCase))
                return ((SymbolTableRecord)d.Database.Clayer.GetObject(OpenMode.ForRead)).Name;
            if (d != null && name.Equals("DWGNAME", StringComparison.OrdinalIgnoreCase)) return d.Name;
            return vars.TryGetValue(name, out object v) ? v : throw new Runtime.Exception(Runtime.ErrorStatus.InvalidInput);
        }

        public static void SetSystemVariable(string name, object value)
        {
            Database db = DocumentManager.MdiActiveDocument?.Database;
            if (db != null && name.Equals("CLAYER", StringComparison.OrdinalIgnoreCase))
                db.Clayer = ((LayerTable)db.LayerTableId.GetObject(OpenMode.ForRead))[(string)value];
            else if (vars.TryGetValue(name, out object v)) vars[name] = Convert.ChangeType(value, v.GetType(), CultureInfo.InvariantCulture);
            else throw new Runtime.Exception(Runtime.ErrorStatus.InvalidInput);
        }
    }
}
