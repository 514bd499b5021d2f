/*
 * Deletes the map data behind raster images the user erases. A static reactor hooks the
 * ObjectErased event of the active drawing at start-up and of each drawing created afterwards. On
 * the erase of a raster image it builds a ZWMS_Map_Eraser, which checks ZWMS_Map_Marker.IsMarked,
 * purges the image definition unless another image in the same block still shares it, and then
 * offers to delete the image file from disk. Initialize stores the texts and log before hooking
 * any handler.
 */
using System;
using System.Windows.Forms;

using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.Internal;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

using Library;
using ZWLibrary;
using GIS.Utils;

using Application = ZwSoft.ZwCAD.ApplicationServices.Application;

namespace ZWMS
{
    public class EraseMaps_Reactor
    {
        private static ITextProvider texts;
        private static GisImport_Log _log;

        /// <summary>
        /// Requires an active document, since the first hook goes to its database; later drawings
        /// are hooked as they are created.
        /// </summary>
        public static void Initialize(ITextProvider txts, GisImport_Log log)
        {
            texts = txts;
            _log = log;

            InitEraseMapReactor();
            Application.DocumentManager.DocumentCreated += OnOpenDocument;
        }

        private static void OnOpenDocument(object sender, DocumentCollectionEventArgs e)
        {
            // Runs on DocumentCreated; it hooks the new drawing, which need not be active yet.
            e.Document.Database.ObjectErased += OnObjectErased;
        }

        /// <summary>
        /// Unhooks only the currently active drawing; drawings hooked on creation keep their
        /// handler. Does nothing without an active document.
        /// </summary>
        public static void Terminate()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            if (doc == null)
                return;

            doc.Database.ObjectErased -= OnObjectErased;
        }

        private static void InitEraseMapReactor()
        {
            Application.DocumentManager.MdiActiveDocument.Database.ObjectErased += OnObjectErased;
        }

        /// <summary>
        /// Reacts only to raster images being erased; every other erased object, and an image
        /// brought back by undo, is ignored.
        /// </summary>
        private static void OnObjectErased(object sender, ObjectErasedEventArgs e)
        {
            try
            {
                DBObject obj = e.DBObject;
                if (!e.Erased || !(obj is RasterImage))
                    return;

                // A new eraser per event; the status it returns is discarded.
                ZWMS_Map_Eraser eraser = new ZWMS_Map_Eraser(obj, texts, ref _log);
                eraser.Erase();
            }
            catch (SystemException exc)
            {
                // Logged through the shared import log set by Initialize.
                _log.Exception(exc);
            }
        }
    }

    public class ZWMS_Map_Eraser: ZWMS_Map
    {
       #region Private fields

       private ITextProvider texts;

       /// <summary>
       /// Debug logger for the transaction; exceptions from Erase itself go to the import log held
       /// by the base class.
       /// </summary>
       private static IZWLogger log= new ZWGIS.Gis_Debug_Logger();

       /// <summary>
       /// Set from the image definition inside the transaction and read by EraseFile after it
       /// commits.
       /// </summary>
       private string rasterImagePath;

       #endregion

       #region Public methods

       public ZWMS_Map_Eraser(DBObject obj, ITextProvider txts, ref GisImport_Log log): base(obj, ref log)
       {
            texts = txts;
       }
      
       /// <summary>
       /// Returns WrongObjectType for an unmarked image. The file path is read before the purge
       /// because purging erases the definition that holds it.
       /// </summary>
       public ErrorStatus Erase()
       {
            if (!IsInitialized())
                return ErrorStatus.WrongObjectType;

            try
            {
                RasterImage img = _map as RasterImage;
                if (img == null)
                    return ErrorStatus.InvalidInput;

                Transactionable t = new Transactionable(log);
                try
                {
                    t.StartTransaction();

                    // If the definition cannot be read, the path stays null and EraseFile later
                    // returns InvalidInput.
                    if (t.Tr.GetObject(img.ImageDefId, OpenMode.ForRead) is RasterImageDef imgdef)
                    {
                        rasterImagePath = imgdef.ActiveFileName;
                    }

                    // A copy of the image still shows the definition, so it and its file stay.
                    foreach (ObjectId id in (BlockTableRecord)t.Tr.GetObject(img.OwnerId, OpenMode.ForRead))
                        if (t.Tr.GetObject(id, OpenMode.ForRead) is RasterImage other && other.ImageDefId == img.ImageDefId)
                            return ErrorStatus.OK;

                    // Reached only when no other image in the owner block shares the definition.
                    img.PurgeDefinition(t.Tr);
                }
                // The file is not offered for deletion while the definition may still use it.
                catch (System.Exception exc) { ZWPrinter.Print(exc); return ErrorStatus.InvalidInput; }
                finally { t.CommitTransaction(); }

                // Declining keeps the file and still reports OK.
                if (!askIfEraseFile())
                    return ErrorStatus.OK;
                return EraseFile();
                }
            catch (SystemException exc)
            {
                // Any SystemException reaching here is logged and reported as MetafileBadHeader.
                _log.Exception(exc); return ErrorStatus.MetafileBadHeader;
            }
        }

        /// <summary>
        /// InvalidInput when no path was read, FileNotFound when the file is already gone;
        /// otherwise the file is deleted.
        /// </summary>
        private ErrorStatus EraseFile()
        {
            if (string.IsNullOrEmpty(rasterImagePath))
                return ErrorStatus.InvalidInput;

            if (!System.IO.File.Exists(rasterImagePath))
                return ErrorStatus.FileNotFound;


            System.IO.File.Delete(rasterImagePath);
            return ErrorStatus.OK;
        }

        private bool askIfEraseFile()
        {
            // No is the default button, so pressing Enter keeps the file.
            return  MessageBox.Show(texts.get("IDS_MapEraseReactor_prompt"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
        }
        #endregion
    }

    /// <summary>
    /// Deletes the image file of a marked raster image without touching its definition; only code
    /// inside this class can create one.
    /// </summary>
    internal class ZWMS_MapDef_Eraser : ZWMS_Map
    {

        private ZWMS_MapDef_Eraser(DBObject obj, ref GisImport_Log log) : base(obj, ref log) { }

        public ErrorStatus Erase()
        {
            if (!IsInitialized())
                return ErrorStatus.WrongObjectType;

            string imagepath = ImagePath;
            if (string.IsNullOrEmpty(imagepath))
                return ErrorStatus.InvalidInput;

            if (!System.IO.File.Exists(imagepath))
                return ErrorStatus.FileNotFound;


            System.IO.File.Delete(imagepath);
            return ErrorStatus.OK;
        }


        /// <summary>
        /// Same test as the base class, a marked raster image; any other SystemException is logged
        /// and counts as not initialized.
        /// </summary>
        public override bool IsInitialized()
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

        /// <summary>
        /// Reads the definition's active file name in its own transaction on the active document;
        /// gives an empty string when the object is not a raster image.
        /// </summary>
        private string ImagePath
        {
            get
            {
                using (Transaction tr = Application.DocumentManager.MdiActiveDocument.Database.TransactionManager.StartTransaction())
                {
                    if (!(_map is RasterImage rimage))
                    {
                        return "";
                    }

                    RasterImageDef imgdef = tr.GetObject(rimage.ImageDefId, OpenMode.ForRead) as RasterImageDef;
                    string path = imgdef.ActiveFileName;
                    tr.Commit();

                    return path;
                }
            }
        }
    }

    public static class RasterDef_Extender
    {
        /// <summary>
        /// Opens the definition for write, unloads it and erases it in the caller's transaction, so
        /// nothing is final until that transaction commits. Returns OK on every path that
        /// completes; failures come out as exceptions.
        /// </summary>
        public static ErrorStatus PurgeDefinition(this RasterImage img, Transaction tr)
        {
            RasterImageDef def = tr.GetObject(img.ImageDefId, OpenMode.ForWrite) as RasterImageDef;
            def.Unload(true);
            def.Erase();

            return ErrorStatus.OK;
        }
    }
}
