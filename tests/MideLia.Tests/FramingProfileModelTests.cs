/*
 * Checks the top and bottom plate profiles that WallFramingManager derives from a wall's
 * elevation. Manager either uses W1 from a fresh model or creates a wall from a closed outline of
 * millimetre points, in W1's type and level. Each test reads NeededTopProfileModel and
 * NeededBottomProfileModel, then checks segment ends, pitches, and which profile nodes are kept or
 * flagged deleted.
 */
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.CompoundStructureExtensions.Utilities;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using Xunit;

namespace MideLia.Tests
{
    /// <summary>The top and bottom plate profiles the framing (job 1) lays its plates on.</summary>
    public class FramingProfileModelTests
    {
        /// <summary>
        /// Millimetres to Revit's internal feet: 1 mm is 1/304.8 ft, so 6000 * Mm is about 19.685
        /// ft.
        /// </summary>
        private const double Mm = 1 / 304.8;

        /// <summary>
        /// Points lie in the vertical plane y = 10000 mm: the first argument runs along the wall
        /// and the second is the height.
        /// </summary>
        private static XYZ P(double x, double z) => new XYZ(x * Mm, 10000 * Mm, z * Mm);

        /// <summary>The framing manager of a wall with the given elevation (points in mm, along x at y = 10 m), or of W1.</summary>
        private static WallFramingManager Manager(Model model, params XYZ[] outline)
        {
            Wall wall = (Wall)model.Named["W1"];
            using (var t = new Transaction(model.Doc, "wall"))
            {
                t.Start();
                // With no outline W1 itself is framed, and the transaction commits with no change.
                if (outline.Length > 0)
                {
                    // Each point is joined to the next, and the modulo closes the loop: with five
                    // points, index 4 links back to index 0.
                    var profile = outline.Select((p, i) => (Curve)Line.CreateBound(p, outline[(i + 1) % outline.Length])).ToList();
                    // The last argument of Wall.Create is the structural flag, here off.
                    wall = Wall.Create(model.Doc, profile, wall.GetTypeId(), wall.LevelId, false);
                }
                t.Commit();
            }
            // The manager is built from the wall's host and the layer GetCoreLayer returns.
            return new WallFramingManager(new FramingHost(wall), wall.GetCoreLayer(true));
        }

        private static void AssertRuns(ProfileSegment segment, XYZ from, XYZ to)
        {
            // Only x and z are compared, because the expected point borrows the segment's own y,
            // so where the profile lies across the wall does not matter.
            Assert.True(segment.ProfileCurve.GetStartPoint().IsAlmostEqualTo(new XYZ(from.X, segment.ProfileCurve.GetStartPoint().Y, from.Z)));
            Assert.True(segment.ProfileCurve.GetEndPoint().IsAlmostEqualTo(new XYZ(to.X, segment.ProfileCurve.GetEndPoint().Y, to.Z)));
        }

        [Fact]
        public void PlainWallHasOneLevelTopAndBottomSegmentFromLeftToRight()
        {
            WallFramingManager manager = Manager(new Model());

            TopProfileModel top = manager.NeededTopProfileModel;
            BottomProfileModel bottom = manager.NeededBottomProfileModel;

            foreach (ProfileSegment segment in new ProfileSegment[] { top.LeftSegmentGroup.Segments.Single(), bottom.LeftSegmentGroup.Segments.Single() })
            {
                // Top and bottom of a plain wall are each one flat segment spanning the full 6000
                // mm.
                Assert.Equal(0, segment.Pitch, 9);
                Assert.Equal(6000 * Mm, segment.Length, 9);
            }
            // A level top lies wholly in the left group, so the right group stays empty.
            Assert.Empty(top.RightSegmentGroup.Segments);
            AssertRuns(top.LeftSegmentGroup.Segments[0], new XYZ(0, 0, 2700 * Mm), new XYZ(6000 * Mm, 0, 2700 * Mm));
            AssertRuns(bottom.LeftSegmentGroup.Segments[0], XYZ.Zero, new XYZ(6000 * Mm, 0, 0));
            // The single top node records the top segment's UID as its left segment.
            Assert.Equal(top.LeftSegmentGroup.Segments[0].UID, top.ProfileNodes.Single().LeftSegmentUID);
        }

        [Fact]
        public void GableTopIsSplitAtTheRidgeWhereOnlyTheRightNodeIsKept()
        {
            // Gable outline: 2700 high at both ends, rising to a ridge of 4000 at x = 3000.
            WallFramingManager manager = Manager(new Model(), P(0, 0), P(6000, 0), P(6000, 2700), P(3000, 4000), P(0, 2700));

            TopProfileModel top = manager.NeededTopProfileModel;

            TopProfileSegment left = top.LeftSegmentGroup.Segments.Single(), right = top.RightSegmentGroup.Segments.Single();
            // The top splits at the ridge: the left segment runs up from (0, 2700) and the right
            // one runs down to (6000, 2700).
            AssertRuns(left, P(0, 2700), P(3000, 4000));
            AssertRuns(right, P(3000, 4000), P(6000, 2700));
            // Both slopes rise 1300 over 3000, so each is about sqrt(3000² + 1300²) ≈ 3269.6 mm
            // long.
            Assert.Equal(left.Length, right.Length, 9);
            TopProfileNode leftNode = top.ProfileNodes.OfType<TopLeftProfileNode>().Single();
            TopProfileNode rightNode = top.ProfileNodes.OfType<TopRightProfileNode>().Single();
            // The ridge carries two nodes, one ending the left segment and one starting the right.
            Assert.Equal((leftNode.UID, rightNode.UID), (left.RightNodeUID, right.LeftNodeUID));
            Assert.True(leftNode.Deleted);
            Assert.False(rightNode.Deleted);
            // The uncut group still holds both slopes, unsplit by the left and right grouping.
            Assert.Equal(2, top.UnCutSegmentGroup.Segments.Count);
            AssertRuns(manager.NeededBottomProfileModel.LeftSegmentGroup.Segments.Single(), P(0, 0), P(6000, 0));
        }

        [Fact]
        public void UprightStepInTheTopGetsAVerticalStudAtItsUpperNodeAndDropsTheLowerOne()
        {
            // Outline with a vertical step at x = 1000 from 2700 to 3200, then a slope up to the
            // ridge at (3000, 4000) and down to (6000, 2700).
            WallFramingManager manager = Manager(new Model(),
                P(0, 0), P(6000, 0), P(6000, 2700), P(3000, 4000), P(1000, 3200), P(1000, 2700), P(0, 2700));

            TopProfileModel top = manager.NeededTopProfileModel;

            // The left group holds the flat run from 0 to 1000, the vertical step, and the slope
            // up to the ridge.
            Assert.Equal(3, top.LeftSegmentGroup.Segments.Count);
            TopProfileSegment step = top.LeftSegmentGroup.Segments[1];
            AssertRuns(step, P(1000, 2700), P(1000, 3200));
            // The pitch of the vertical step counts as perpendicular.
            Assert.True(ProfileSegment.CurrentPitchIsPerpendicular(step.Pitch));
            TopProfileNode lower = top.ProfileNodes.Single(x => x.UID == step.LeftNodeUID);
            TopProfileNode upper = top.ProfileNodes.Single(x => x.UID == step.RightNodeUID);
            Assert.True(lower.Deleted);
            Assert.False(upper.Deleted);
            // Only the kept upper node of the step asks for a vertical stud.
            Assert.True(upper.NeedsVerticalStud);
        }
    }
}
