// Stands in for the public map servers that the plug-in's server lists name (Configuration/WMSServers.cfg and
// WFSServers.cfg point here): an HTTP server on 127.0.0.1 that hands each request to the service of its path
// (Wms.cs answers /wms, Wfs.cs /wfs).
// Start: mono MapServer.exe [port]   (port 8765 when none is given)
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Threading;
using System.Xml.Linq;

namespace MapServer
{
    /// <summary>What a service answers: the content type and the bytes.</summary>
    public sealed class Answer
    {
        public Answer(string contentType, byte[] body)
        {
            ContentType = contentType;
            Body = body;
        }

        public string ContentType { get; }
        public byte[] Body { get; }

        public static Answer Xml(XDocument document, string contentType = "text/xml")
        {
            using (MemoryStream m = new MemoryStream())
            {
                document.Save(m);
                return new Answer(contentType, m.ToArray());
            }
        }
    }

    /// <summary>Listens on 127.0.0.1 at the port until disposed.</summary>
    public sealed class Server : IDisposable
    {
        /// <summary>The services by path; they get the query with case-insensitive names.</summary>
        static readonly Dictionary<string, Func<NameValueCollection, Answer>> Services = new Dictionary<string, Func<NameValueCollection, Answer>>(StringComparer.OrdinalIgnoreCase)
        {
            { "/wms", Wms.Answer },
            { "/wfs", Wfs.Answer },
        };

        readonly HttpListener listener = new HttpListener();

        public Server(int port)
        {
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Url { get; }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext c;
                try { c = listener.GetContext(); }
                catch (Exception) { return; }
                try { Handle(c); }
                catch (Exception e) { Console.Error.WriteLine(e); }
                finally { c.Response.Close(); }
            }
        }

        static void Handle(HttpListenerContext c)
        {
            NameValueCollection query = new NameValueCollection(StringComparer.OrdinalIgnoreCase);
            foreach (string key in c.Request.QueryString.AllKeys)
                if (key != null)
                    query[key] = c.Request.QueryString[key];
            Console.WriteLine(c.Request.Url);
            if (!Services.TryGetValue(c.Request.Url.AbsolutePath.TrimEnd('/'), out Func<NameValueCollection, Answer> service))
            {
                c.Response.StatusCode = 404;
                return;
            }
            Answer a = service(query);
            c.Response.ContentType = a.ContentType;
            c.Response.OutputStream.Write(a.Body, 0, a.Body.Length);
        }

        public void Dispose() => listener.Close();
    }

    static class Program
    {
        static void Main(string[] args)
        {
            Server server = new Server(args.Length > 0 ? int.Parse(args[0]) : 8765);
            Console.WriteLine("Map server at " + server.Url + " (WMS: " + server.Url + "wms, WFS: " + server.Url + "wfs); Ctrl+C stops it.");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
