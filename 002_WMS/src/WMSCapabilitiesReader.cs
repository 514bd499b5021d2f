/*
 * Fetches a WMS GetCapabilities document, or reads a file given in its place, and turns it into a
 * WMSCapabilities object. Read makes a reader, and read streams the XML with an XmlReader, handing
 * the Service, GetMap and Layer elements to the encode methods. Each encode method loads its
 * element into an XElement and fills the shared capabilities object. The root element's version
 * attribute is handled first because it comes first in the document. encodeLayer depends on it to
 * order bounding-box axes and label coordinate systems. For a version other than 1.1.0, 1.1.1 or
 * 1.3.0, Version stays null and layers are read in 1.1.x axis order.
 */
using System;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Net;
using System.Xml;
using System.Xml.Linq;

namespace WMS
{
    public class WMSCapabilitiesReader
    {
        public WMSCapabilities capabilities { get; private set; }

        /// <summary>
        /// Any exception while reading is printed to the console and swallowed, so the result may
        /// be partly filled. It is null only if the failure comes before the capabilities object is
        /// created. A given file is read as the server's answer, without downloading, and kept.
        /// </summary>
        public static WMSCapabilities Read(string server, string file = null)
        {
            // The constructor is private, so this is the only way to get a reader, and each call
            // works on a fresh one.
            WMSCapabilitiesReader r = new WMSCapabilitiesReader(server);
            r._file = file;
            try
            {
                r.read();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }

            return r.capabilities;
        }

        private void read()
        {
            capabilities = new WMSCapabilities();
            capabilities.Server = new WMSServer(_server);
            // For a server text S the request is S + "?service=WMS&request=GetCapabilities".
            string request = _server + "?service=WMS&request=GetCapabilities";
            // A random name keeps downloads from separate calls apart inside a fixed temporary
            // folder. A caller's file is used as it is.
            string randomName = Path.GetRandomFileName();
            string myFile = _file ?? ("c:\\temp\\" + (randomName + ".xml"));
            // Makes sure the target folder exists so the download has somewhere to write.
            EnsurePathExist(myFile);
            using (var client = new WebClient())
            {
                if (_file == null)
                    client.DownloadFile(request, myFile);
                // 1.1.x replies carry a DOCTYPE, which the default settings refuse; it is skipped.
                using (XmlReader reader = XmlReader.Create(myFile, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore }))
                {
                    // Element handlers that consume their element return true and skip to the next
                    // loop pass with continue, past the Read() at the end of the pass, which would
                    // otherwise step past the node that follows the consumed subtree.
                    while (!reader.EOF)
                    {
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                // Versions 1.1.x name the root WMT_MS_Capabilities.
                                if (reader.Name=="WMS_Capabilities" || reader.Name=="WMT_MS_Capabilities")
                                {
                                    encodeVersion(reader.GetAttribute("version"));
                                }
                                else if(reader.Name=="Service")
                                {
                                    // When this returns false the pass falls through to Read(), as
                                    // for any other node.
                                    if(encodeService(reader))
                                    {
                                        continue;
                                    }
                                }
                                else if(reader.Name=="GetMap")
                                {
                                    if(encodeMap(reader))
                                    {
                                        continue;
                                    }
                                }
                                else if(reader.Name=="Layer")
                                {
                                    // ReadFrom takes the whole Layer subtree, nested Layers
                                    // included, and leaves the reader on the node after it. Inner
                                    // Layer elements therefore never reach this loop; encodeLayer
                                    // sees them as children.
                                    var el = XNode.ReadFrom(reader) as System.Xml.Linq.XElement;
                                    if (el != null)
                                    {
                                        if (el.Name.LocalName == "Layer")
                                        {
                                            encodeLayer(el);
                                        }
                                    }
                                    continue;
                                }
                                break;
                            default:
                                break;
                        }
                        // Steps to the next node for every node not consumed above, including end
                        // tags, text and the root element.
                        reader.Read();
                    }

                    reader.Close();
                    // A downloaded file is deleted only after a successful parse; if an exception
                    // is thrown, it stays on disk. A file given by the caller is kept.
                    if (_file == null)
                        System.IO.File.Delete(myFile);
                }
            }
        }

        /// <summary>
        /// Returns true when the folder of path exists or has been created. A root path, whose
        /// directory name is null, counts as existing. The recursive call handles the parent folder
        /// before CreateDirectory makes dir. Any exception is written to the console and gives
        /// false.
        /// </summary>
        private bool EnsurePathExist(string path)
        {
            try
            {
                string dir = System.IO.Path.GetDirectoryName(path);
                if (dir == null)
                    return true;

                // Check if folder exist and if not, create it
                if (!System.IO.Directory.Exists(dir))
                {
                    string parent = System.IO.Path.GetDirectoryName(dir);
                    // recursive call for parent directory
                    EnsurePathExist(parent); 
                    System.IO.Directory.CreateDirectory(dir);
                    return true;
                }

                return true;
            }
            catch(Exception ex)
            {
                Console.Write(ex);
            }

            return false;
        }

        /// <summary>
        /// Consumes the GetMap element and adds one image format for each Format child the factory
        /// recognises; unknown formats are dropped. One type can be added twice: "image/png" and
        /// "image/png; mode=8bit" both give a WMSPng.
        /// </summary>
        private bool encodeMap(XmlReader reader)
        {
            System.Xml.Linq.XElement el = XNode.ReadFrom(reader) as System.Xml.Linq.XElement;
            if (el == null)
            {
                return false;
            }

            foreach (System.Xml.Linq.XElement m in el.Elements())
            {
                if (m.Name.LocalName == "Format")
                {
                    var im = WMSImageFactory.Create(m.Value);
                    if (im != null)
                    {
                        capabilities.ImagesFormats.Add(im);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Consumes the Service element and looks only at its direct children. MaxWidth and
        /// MaxHeight become text parameters labelled with the element name, holding the unparsed
        /// text. Title is copied as it is. A missing element leaves its property null.
        /// </summary>
        private bool encodeService(XmlReader reader)
        {
            System.Xml.Linq.XElement el = XNode.ReadFrom(reader) as System.Xml.Linq.XElement;
            if (el == null)
            {
                return false;
            }

            // MaxWidth
            // MaxHeight
            foreach (System.Xml.Linq.XElement w in el.Elements())
            {
                string nazwa = w.Name.LocalName;
                if (nazwa == "MaxWidth")
                {
                    capabilities.Width = new WMSParam_Txt(nazwa, w.Value);
                }

                if (nazwa == "MaxHeight")
                {
                    capabilities.Height = new WMSParam_Txt(nazwa, w.Value);
                }

                if (nazwa == "Title")
                {
                    capabilities.Title = w.Value;
                }
            }

            return true;
        }

        /// <summary>
        /// Only the direct child Layer elements become layers; deeper nesting is not walked. CRS
        /// entries (SRS before 1.3.0) are taken from the same level.
        /// </summary>
        private void encodeLayer(System.Xml.Linq.XElement el)
        {
            // el is the outer Layer. Each child is either a sublayer or a coordinate-system entry.
            foreach (System.Xml.Linq.XElement w in el.Elements())
            {
                string nazwa = w.Name.LocalName;
                if (nazwa == "Layer")
                {
                    // Starts with an empty name. A sublayer with no Name child keeps that name and
                    // is dropped at the end, although all its children are still read.
                    WMSLayer layer = new WMSLayer("");

                    foreach (System.Xml.Linq.XElement p in w.Elements())
                    {
                        if(p.Name.LocalName=="Name")
                        {
                            layer.Name = p.Value;
                        }

                        if(p.Name.LocalName=="Title")
                        {
                            layer.Title = p.Value;
                        }
                        else if(p.Name.LocalName=="BoundingBox")
                        {
                            // Version 1.3.0 gives the axes in the order WMSBBox writes them,
                            // y first, so they are turned back here.
                            double[] v = new[] { "minx", "miny", "maxx", "maxy" }.Select(a => double.Parse((string)p.Attribute(a), CultureInfo.InvariantCulture)).ToArray();
                            // With version 1.3.0, minx=49 miny=14 maxx=55 maxy=24 gives BBox(14,
                            // 49, 24, 55). Other versions keep the attribute order.
                            BBox box = capabilities.Version is WMS_Ver1_3_0 ? new BBox(v[1], v[0], v[3], v[2]) : new BBox(v[0], v[1], v[2], v[3]);
                            // The key is the CRS attribute, or SRS for earlier versions. The
                            // dictionary ignores case, so a later box for the same system replaces
                            // the earlier one.
                            layer.BoundingBoxes[(string)p.Attribute("CRS") ?? (string)p.Attribute("SRS")] = box;
                        }
                        else if(p.Name.LocalName=="Style")
                        {
                            // Only the Name of each Style is kept, as a WMSStyle added in document
                            // order.
                            foreach (System.Xml.Linq.XElement s in p.Elements())
                            {
                                if(s.Name.LocalName=="Name")
                                {
                                    WMSStyle st = new WMSStyle(s.Value);
                                    layer.Styles.Add(st);
                                }
                            }
                        }
                    }

                    // Layers are added in document order.
                    if (layer.Name.Length > 0)
                    {
                        capabilities.Layers.Add(layer);
                    }
                }

                // The entry text is matched, ignoring case, against "EPSG:4326", "EPSG:2180" and
                // "CRS:84". Other systems are skipped, and an entry listed twice is added twice.
                if (nazwa == "CRS" || nazwa == "SRS")
                {
                    string v = w.Value;
                    // Built with the document's version, so each object's Label is CRS for 1.3.0
                    // and SRS otherwise.
                    WMSCoordinates epsgWGS = new WGS84(capabilities.Version);
                    WMSCoordinates epsgPUWG = new PUWG1992(capabilities.Version);
                    WMSCoordinates epsgCRS84 = new CRS84(capabilities.Version);
                    if (v.Equals(epsgWGS.Value(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        capabilities.CRS.Add(epsgWGS);
                    }
                    if (v.Equals(epsgPUWG.Value(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        capabilities.CRS.Add(epsgPUWG);
                    }
                    if (v.Equals(epsgCRS84.Value(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        capabilities.CRS.Add(epsgCRS84);
                    }
                }
            }
        }

        /// <summary>
        /// Requires an exact text match. Any other value, or a missing attribute, leaves Version as
        /// it was, which is null for a fresh capabilities object.
        /// </summary>
        private void encodeVersion(string val)
        {
            if (val == "1.1.0")
            {
                capabilities.Version = new WMS_Ver1_1_0();
                return;
            }
            if(val == "1.1.1")
            {
                capabilities.Version = new WMS_Ver1_1_1();
                return;
            }
            if(val == "1.3.0")
            {
                capabilities.Version = new WMS_Ver1_3_0();
                return;
            }
        }

        private WMSCapabilitiesReader(string server)
        {
            _server = server;
        }

        /// <summary>
        /// _server is the base address the query is appended to. When _file is set, it replaces the
        /// download.
        /// </summary>
        private string _server;
        private string _file;
    }
}
