/*
 * Builds a GetMap URL from server, service, version, format with size, layers, coordinate system,
 * bounding box and styles. Any extra parameters given to Add follow in the order they were added.
 * Each part renders itself through ToString.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace WMS
{
    public class WMSRequest
    {
        public WMSRequest(WMSServer server,
          WMSVersion ver,
          WMSCoordinates crs,
          WMSImage format,
          WMSBBox size,
          WMSLayers layers,
          WMSStyles styles)
        {
            Serwer = server;
            Version = ver;
            Crs = crs;
            Format = format;
            Size = size;
            Layers = layers;
            Styles = styles;
            Service = new WMSService();
            
            // Sets the protocol for every later ServicePointManager connection in the process, not
            // just this request.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
        }

        public override string ToString()
        {
          // The result reads, for example,
          // S?SERVICE=WMS&REQUEST=GetMap&VERSION=1.1.1&FORMAT=image/png&WIDTH=256&HEIGHT=256&LAYERS=a&SRS=EPSG:4326&BBOX=14,49,24,55&STYLES=.
          // The SRS or CRS label follows the version the coordinate object was built with.
          var url = Serwer.ToString() + "?"
            + Service.ToString() + "&"
            + Version.ToString() + "&"
            + Format.ToString() + "&"
            + Layers.ToString() + "&"
            + Crs.ToString() + "&"
            + Size.ToString() + "&"
            + Styles.ToString();

          if (_params == null)
          {
            return url;
          }

          foreach (var p in _params)
          {
            url = url + "&" + p.ToString();
          }

          return url;
        }

        public Uri URI()
        {
          return new Uri(ToString());
        }

        internal WMSImage Format { get; set; }

        internal WMSServer Serwer { get; set; }

        internal WMSBBox Size { get; set; }

        internal WMSStyles Styles { get; set; }

        internal WMSLayers Layers { get; set; }

        internal WMSVersion Version { get; set; }

        internal WMSCoordinates Crs { get; set; }

        internal WMSService Service { get; set; }

        /// <summary>
        /// The list is created on the first call, so a request with no extras ends at STYLES.
        /// </summary>
        public void Add(WMSParam param)
        {
          if(_params == null)
          {
            _params = new List<WMSParam>();
          }
          _params.Add(param);
        }

        /// <summary>
        /// The size comes from the format object's W and H.
        /// </summary>
        public double Width()
        {
          return Format.W;
        }

        public double Height()
        {
          return Format.H;
        }

        private List<WMSParam> _params;
    }
}
