/*
 * Tests the base-point command, which gives a block a new base point without moving anything in
 * world space. Each test builds a drawing through typed commands and queues the answers with Input
 * before calling the command's steps. It records the world places of a reference with Look, runs
 * AskForParams then Evaluate, and compares the places again with AssertSame. The first test uses a
 * pick set and two references with different scales and rotations. The second test has no block in
 * the pick set, so the block is asked for, and the typed point is the one it already has.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;

namespace ZWGeo.Tests.Plugin
{
    public class BasePointTests
    {
        /// <summary>PunktBazowyBloku behind the licence check: the command's own steps after Init's check.</summary>
        class BasePointCommand : BasePointModificator_cmd
        {
            public ErrorStatus AskForParams() => askForParams();
        }

        /// <summary>World places of the definition's line ends and of the reference's attributes.</summary>
        static List<Point3d> Look(Drawing d, string reference)
        {
            // Line ends are stored in block coordinates, so each one goes through the reference's
            // BlockTransform to reach world space. Attribute positions are added as they are
            // stored. All line ends come first and the attributes follow, in collection order, and
            // AssertSame relies on that order when it pairs the points.
            using (Transaction tr = d.Db.TransactionManager.StartTransaction())
            {
                var br = (BlockReference)tr.GetObject(d.Id(reference), OpenMode.ForRead);
                var def = (BlockTableRecord)tr.GetObject(br.BlockTableRecord, OpenMode.ForRead);
                var points = new List<Point3d>();
                foreach (ObjectId id in def)
                    if (tr.GetObject(id, OpenMode.ForRead) is Line l)
                        points.AddRange(new[] { l.StartPoint.TransformBy(br.BlockTransform), l.EndPoint.TransformBy(br.BlockTransform) });
                foreach (ObjectId id in br.AttributeCollection)
                    points.Add(((AttributeReference)tr.GetObject(id, OpenMode.ForRead)).Position);
                return points;
            }
        }

        /// <summary>
        /// The counts must match first. After that, points are compared pairwise by index, each
        /// within 1e-9 drawing units.
        /// </summary>
        static void AssertSame(List<Point3d> expected, List<Point3d> actual)
        {
            Assert.Equal(expected.Count, actual.Count);
            for (int i = 0; i < expected.Count; i++)
                Assert.True(expected[i].DistanceTo(actual[i]) < 1e-9, expected[i] + " moved to " + actual[i]);
        }

        [Fact]
        public void NewBasePoint_MovesTheDefinition_AndEveryReferenceLooksTheSame()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                string line = d.Create("LINE", "0,0", "4,0");
                d.Run("BLOCK", "B", "0,0", line, "ATTDEF NR 1,1 0.5 x", "");
                // The two references differ in place, scale (2 and 0.5) and rotation (30 and 90).
                // A shift that ignored the transform would show up in at least one of them.
                string picked = d.Create("INSERT", "B", "10,10", "2", "30", "");
                string other = d.Create("INSERT", "B", "50,0", "0.5", "90", "");
                var pickedBefore = Look(d, picked);
                var otherBefore = Look(d, other);

                d.Run("SELECT", picked, "");
                var cmd = new BasePointCommand();
                // The answer is queued before AskForParams, which reads it as the new base point.
                d.Input("12,14");
                Assert.Equal(ErrorStatus.OK, cmd.AskForParams());
                Assert.Equal(d.Id(picked), cmd.BaseRef);
                cmd.Evaluate();

                // The picked reference now sits at 12,14, yet Look finds the same world places for
                // its lines and attribute and for the other reference. This holds only if the
                // definition's contents were shifted against the move and the other reference was
                // shifted to match.
                Assert.Equal(new Point3d(12, 14, 0), d.Read<BlockReference, Point3d>(picked, b => b.Position));
                AssertSame(pickedBefore, Look(d, picked));
                AssertSame(otherBefore, Look(d, other));
            }
        }

        [Fact]
        public void WithoutAPickSet_TheBlockIsAsked_AndTheSamePointChangesNothing()
        {
            using (var d = new Drawing(withPlugin: true))
            {
                string line = d.Create("LINE", "0,0", "4,0");
                d.Run("BLOCK", "B", "0,0", line, "");
                string reference = d.Create("INSERT", "B", "10,10", "1", "0");
                var before = Look(d, reference);

                var cmd = new BasePointCommand();
                d.Run("SELECT", d.Create("POINT", "1,1"), "");  // a pick set of one point is no block: the block is asked
                // The line is answered first and the reference second. BaseRef ending as the
                // reference shows the line did not become the base. 10,10 is the reference's
                // current insertion point, so nothing is expected to move.
                d.Input(line, reference, "10,10");
                Assert.Equal(ErrorStatus.OK, cmd.AskForParams());
                cmd.Evaluate();

                Assert.Equal(d.Id(reference), cmd.BaseRef);
                AssertSame(before, Look(d, reference));
                Assert.Equal(new Point3d(10, 10, 0), d.Read<BlockReference, Point3d>(reference, b => b.Position));
            }
        }
    }
}
