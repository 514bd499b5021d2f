using System;
using System.Collections.Generic;
using System.IO;
using Xunit;
using ZwCadHost;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZWGeo.Tests.Plugin
{
    /// <summary>
    /// A new drawing in the host stand-in, in-process: lines given to Input answer the next prompts
    /// (or run host commands with Run), and everything the host and the Editor write lands in Output.
    /// HOME points at a fresh folder, so the registry and AppData start empty.
    /// </summary>
    sealed class Drawing
    {
        sealed class Lines : TextReader
        {
            public readonly Queue<string> Queue = new Queue<string>();
            public override string ReadLine() => Queue.Count > 0 ? Queue.Dequeue() : null;
        }

        readonly Lines _input = new Lines();
        readonly StringWriter _output = new StringWriter();

        public Drawing()
        {
            string home = Path.Combine(Path.GetTempPath(), "zwgeo-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("HOME", home);
            Session = new Session(_input, _output);
        }

        public Session Session { get; }

        public string Output => _output.ToString();

        public void Input(params string[] lines)
        {
            foreach (string l in lines) _input.Queue.Enqueue(l);
        }

        /// <summary>Runs host (or plug-in) commands with their answers, one line each.</summary>
        public string Run(params string[] lines)
        {
            int start = _output.GetStringBuilder().Length;
            Input(lines);
            Session.Run();
            return _output.ToString().Substring(start);
        }
    }
}
