/*
 * Wraps a drawing object together with the import log, as the base for map erasers. IsInitialized
 * accepts it only when it is a raster image that ZWMS_Map_Marker reports as marked, returning
 * false on a cast failure and logging any other SystemException before returning false.
 */
using System;

using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.Internal;
using ZwSoft.ZwCAD.DatabaseServices;

using ZWLibrary;
using GIS.Utils;

namespace ZWMS
{
    public class ZWMS_Map
    {
        #region Protected fields

        protected DBObject _map;
        protected GisImport_Log _log;

        #endregion

        #region Public methods

        public ZWMS_Map(DBObject obj, ref GisImport_Log log)
        {
            _map = obj;
            _log = log;
        }

        public virtual bool IsInitialized()
        {
            try
            {
                RasterImage rimg = _map as RasterImage;
                if (rimg == null)
                    return false;

                if (!ZWMS_Map_Marker.IsMarked(rimg))
                    return false;

                return true;
            }
            catch (InvalidCastException)
            {
                return false;
            }
            catch (SystemException exc)
            {
                _log.Exception(exc);
            }

            return false;
        }
        #endregion
    }

}
