using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;
using ZwCadHost;
using ZwSoft.ZwCAD.DatabaseServices;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZWGeo.Tests.Plugin
{
    /// <summary>
    /// A new drawing in the host stand-in, in-process: lines given to Input answer the next prompts
    /// (or run commands with Run), and everything the host and the Editor write lands in Output.
    /// HOME points at a fresh folder, so the registry and AppData start empty. Message boxes are
    /// closed (and counted) as soon as they show.
    /// </summary>
    sealed class Drawing : IDisposable
    {
        sealed class Lines : TextReader
        {
            public readonly Queue<string> Queue = new Queue<string>();
            public override string ReadLine() => Queue.Count > 0 ? Queue.Dequeue() : null;
        }

        readonly Lines _input = new Lines();
        readonly StringWriter _output = new StringWriter();
        readonly Timer _closer = new Timer { Interval = 50 };

        public Drawing(bool withPlugin = false)
        {
            string home = Path.Combine(Path.GetTempPath(), "zwgeo-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("HOME", home);
            _closer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    MessageBoxes++;
                    string button = Answer?.Invoke(f);
                    if (button == null)
                        f.Close();
                    else
                        f.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == button).PerformClick();
                }
            };
            _closer.Start();
            Session = new Session(_input, _output);
            if (withPlugin)
                Session.Load(typeof(ZWGeo_Module).Assembly.Location);
        }

        public Session Session { get; }
        public int MessageBoxes { get; private set; }

        /// <summary>When it gives a button's text ("Yes", "No"), a message box is answered with that button instead of closed.</summary>
        public Func<Form, string> Answer { get; set; }
        public string Output => _output.ToString();
        public Database Db => Session.Document.Database;

        public void Input(params string[] lines)
        {
            foreach (string l in lines) _input.Queue.Enqueue(l);
        }

        /// <summary>Runs host or plug-in commands with their answers, one line each; returns what they wrote.</summary>
        public string Run(params string[] lines)
        {
            int start = _output.GetStringBuilder().Length;
            Input(lines);
            Session.Run();
            return _output.ToString().Substring(start);
        }

        /// <summary>Runs one host drawing command and returns the handle of the entity it created.</summary>
        public string Create(params string[] lines)
        {
            return Regex.Matches(Run(lines), @"(\w+) ([0-9A-F]+) created\.").Cast<Match>().Last().Groups[2].Value;
        }

        public ObjectId Id(string handle) => Db.GetObjectId(false, new Handle(Convert.ToInt64(handle, 16)), 0);

        /// <summary>Reads an entity (or anything else) by its handle in a transaction of its own.</summary>
        public R Read<T, R>(string handle, Func<T, R> read) where T : DBObject
        {
            using (Transaction tr = Db.TransactionManager.StartTransaction())
                return read((T)tr.GetObject(Id(handle), OpenMode.ForRead));
        }

        public void Dispose()
        {
            _closer.Dispose();
            Session.Terminate();
        }
    }
}
