// Stands in for the ZWCAD .NET API (ZwSoft.ZwCAD.Runtime).
using System;

namespace ZwSoft.ZwCAD.Runtime
{
    /// <summary>Result codes of host operations.</summary>
    public enum ErrorStatus
    {
        OK = 0, Cancel, Canceled, InvalidInput, UserBreak, WrongObjectType, NotInitializedYet, Exception, FileNotFound,
        AmbiguousOutput, UnknownEntity, UndefinedHatch, ToBeImplemented, PointOutsideBBox, NullObjectPointer, NotATable,
        NoInput, NoDatabase, NoData, MetafileBadHeader, FileContainsNasty, DownloadingError, ApplicationError, Abort,
        WasErased, NullObjectId, KeyNotFound, DuplicateRecordName
    }

    /// <summary>The host's exception, carrying an ErrorStatus.</summary>
    public class Exception : System.Exception
    {
        public Exception(ErrorStatus errorStatus) : base("e" + errorStatus) { }
    }

    [Flags]
    public enum CommandFlags { Modal = 0, Transparent = 1, UsePickSet = 2 }

    /// <summary>Marks a static method as a command typed at the host's command line.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName) { GlobalName = globalName; }
        public CommandMethodAttribute(string globalName, CommandFlags flags) : this(globalName) { }
        public string GlobalName { get; }
    }

    /// <summary>Start and end of a loaded plug-in.</summary>
    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }

    public enum LispDataType { Nil = 5019, T_atom = 5021, Int16 = 5003, Text = 5005, ListBegin = 5016, ListEnd = 5017 }
}
