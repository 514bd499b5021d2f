/*
 * Runs a short-lived HTTP endpoint on the loopback interface for the WMS tests. The constructor
 * picks a free port, starts an HttpListener on it and starts a background thread. That thread
 * answers each request with a fixed status and body and stores the request's query string in
 * LastQuery. Tests pass Url to the code under test and then check LastQuery. Dispose closes the
 * listener, which ends the serving loop.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ZWGeo.Tests.WMS
{
    /// <summary>
    /// Answers every request on 127.0.0.1 with one fixed document (Document unless another is
    /// given, or a 500), and records the query strings it was asked.
    /// </summary>
    sealed class CapabilitiesServer : IDisposable
    {
        /// <summary>
        /// Sample 1.3.0 capabilities that hold entries the reader tests expect to be dropped: a
        /// text/html format, an EPSG:3857 CRS and a layer with no Name.
        /// </summary>
        public const string Document = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<WMS_Capabilities version=""1.3.0"" xmlns=""http://www.opengis.net/wms"">
  <Service><Name>WMS</Name><Title>Ortofotomapa</Title><MaxWidth>4096</MaxWidth><MaxHeight>2048</MaxHeight></Service>
  <Capability>
    <Request><GetMap><Format>image/png</Format><Format>image/jpeg</Format><Format>text/html</Format></GetMap></Request>
    <Layer>
      <Title>Root</Title>
      <CRS>EPSG:2180</CRS><CRS>EPSG:4326</CRS><CRS>CRS:84</CRS><CRS>EPSG:3857</CRS>
      <Layer><Name>roads</Name><Title>Drogi</Title><Style><Name>default</Name></Style><Style><Name>night</Name></Style></Layer>
      <Layer><Title>No name</Title></Layer>
      <Layer><Name>rivers</Name><Title>Rzeki</Title></Layer>
    </Layer>
  </Capability>
</WMS_Capabilities>";

        readonly HttpListener _listener = new HttpListener();
        readonly int _status;
        readonly string _document;
        public string Url { get; }
        public string LastQuery { get; private set; }

        public CapabilitiesServer(int status = 200, string document = Document)
        {
            _status = status;
            _document = document;
            // Binding to port 0 lets the operating system choose a free port. The probe is stopped
            // at once so that HttpListener can take the same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/wms";
            // The prefix ends at the root path, so it also matches the /wms path used in Url.
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext c;
                // After Dispose closes the listener, GetContext throws and the thread returns, so
                // any exception here ends serving.
                try { c = _listener.GetContext(); } catch { return; }
                // Only the latest request is kept, and the query includes its leading '?'.
                LastQuery = c.Request.Url.Query;
                // The document is sent only with status 200; any other status sends the body
                // "error".
                byte[] body = Encoding.UTF8.GetBytes(_status == 200 ? _document : "error");
                c.Response.StatusCode = _status;
                c.Response.OutputStream.Write(body, 0, body.Length);
                c.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
