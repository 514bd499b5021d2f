/*
 * Puts a marker drawing on every straight segment of the lines and polylines the user selects.
 * Evaluate prompts for a selection and opens one transaction. It gives that transaction to the
 * marker drawer, then sends each selected entity through OnCurveSelected and Mark down to
 * drawBetween. drawBetween asks the drawer to add its entity and then raises MarkDrawn with that
 * entity and the segment ends. All markers are committed together at the end, so cancelling the
 * prompt or selecting nothing adds nothing.
 */
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.DatabaseServices;
using ZWLibrary;
using ZwSoft.ZwCAD.Geometry;




namespace ZWGeo
{
    public abstract class PolylineMarker_cmd : ZWGeo_cmd
    {
        protected BlockTableRecord ActiveSpace;
        protected Markers.IDescriptionValueProvider _valueProvider { get; }
        protected Curve anyLine;
        protected ZWGEO_Marker_Drawer marker;

        public delegate void OnMarkDrawn(MarkerDrawnEventArgs eventInfo);

        /// <summary>
        /// Subscribers are called once per segment, after the marker entity has been appended in
        /// the still-open transaction.
        /// </summary>
        public OnMarkDrawn MarkDrawn;

        public override ErrorStatus Init()
        {

            ErrorStatus init_result = base.Init();
            if (init_result != ErrorStatus.OK)
                return init_result;
            return ErrorStatus.OK;
        }

        /// <summary>
        /// Calls the drawer's Initialize hook on every run, before the prompt, so a drawer can
        /// reset per-run state.
        /// </summary>
        protected virtual void Evaluate()
        {
            marker.Initialize();
            SSGet ss = new SSGet("IDS_SelPolyline");
            if (ss.AskForAnyLine() != PromptStatus.OK)
                return;
            if (ss.Items.Count == 0)
                return;

            Database db = HostApplicationServices.WorkingDatabase;

            using (Transaction transaction = tr = db.TransactionManager.StartTransaction())
            {
                // The drawer writes into this same transaction, so its entities are committed or
                // discarded with the whole selection.
                marker.tr = tr;
                foreach (ObjectId objId in ss.Items)
                {


                    Entity ent = tr.GetObject(objId, OpenMode.ForRead) as Entity;
                    // Holds the current entity as a Curve, or null when it is not one, while the
                    // subclass hooks run.
                    anyLine = ent as Curve;
                    OnCurveSelected(ent);
                }
                tr.Commit();
            }
        }

        protected virtual void OnCurveSelected(Entity entity)
        {
            Mark(entity);
        }

        /// <summary>
        /// Polyline is tested before Line. Entities that are neither are passed over without a
        /// marker.
        /// </summary>
        protected virtual void Mark(Entity entity)
        {
            if (entity as Polyline != null)
            {
                Mark(entity as Polyline);
                return;
            }
            if (entity as Line != null)
                Mark(entity as Line);

        }

        /// <summary>
        /// Only vertex positions are read, so an arc segment is marked along its chord. A polyline
        /// with n vertices gets n-1 segments, plus one closing segment when Closed. For example, a
        /// closed 4-vertex rectangle gives 4 markers.
        /// </summary>
        protected virtual void Mark(Polyline poly)
        {
            if (poly == null)
                return;
            int i = 0;
            for (; i < poly.NumberOfVertices - 1; i++)
            {
                Point3d sp = poly.GetPoint3dAt(i);
                Point3d ep = poly.GetPoint3dAt(i + 1);
                drawBetween(sp, ep);
            }
            if (poly.Closed)
            {
                // A last vertex lying on the first already closes the outline, so no zero-length
                // closing segment is drawn.
                if (poly.GetPoint3dAt(0).DistanceTo(poly.GetPoint3dAt(poly.NumberOfVertices - 1)) < 0.0001)
                    return;
                Point3d sp = poly.GetPoint3dAt(poly.NumberOfVertices - 1);
                Point3d ep = poly.GetPoint3dAt(0);
                drawBetween(sp, ep);
            }
        }

        protected virtual void Mark(Line line)
        {
            if (line == null)
                return;
            Point3d sp = line.StartPoint;
            Point3d ep = line.EndPoint;
            drawBetween(sp, ep);
        }

        protected void drawBetween(Point3d sp, Point3d ep)
        {
            // Draw is expected to set marker.Drawn, which is read right after for the event.
            marker.Draw(sp, ep);
            MarkDrawn?.Invoke(new MarkerDrawnEventArgs(marker.Drawn, sp, ep));

        }
    }

    /// <summary>
    /// Carries the entity just drawn and the start and end points of the segment it marks.
    /// </summary>
    public class MarkerDrawnEventArgs
    {
        public Entity Drawn;
        public Point3d sp, ep;

        public MarkerDrawnEventArgs(Entity drawn, Point3d sp, Point3d ep)
        {
            this.Drawn = drawn;
            this.sp = sp;
            this.ep = ep;
        }

    }
}
