using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.CompoundStructureExtensions.Utilities;
using MideLia.Revit.Extentions.InsertElements;
using MideLia.Revit.FramingExtensions4D;
using MideLia.Revit.FramingExtensions4D.Classes.Analysis.Area;
using MideLia.Revit.FramingExtensions4D.Classes.Framing;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using Xunit;

namespace MideLia.Tests
{
    /// <summary>Job 5: the frame area, with and without openings.</summary>
    public class FrameAreaTests
    {
        private const double SquareMetre = 1 / (0.3048 * 0.3048);

        [Fact]
        public void TheFramedExampleWallCountsItsWindowInTheOpeningsAndOutOfTheAreaWithoutThem()
        {
            var model = new Model();
            GLOBAL_SETTINGS.DocumentStatic = model.Doc;
            var host = new FramingHost((HostObject)model.Named["W1"]);
            using (var t = new Transaction(model.Doc, "Frame"))
            {
                GlobalTransaction.Transaction = t;
                t.Start();
                var manager = new WallFramingManager(host, host.ParentHost.GetCoreLayer(true));
                manager.FrameWall();
                GlobalTransaction.Transaction = null;

                // The 6000 x 2700 mm wall and its 1200 x 1200 mm window.
                Assert.Equal(16.2, new FrameAreaIncludingOpeningsCalculator(host, manager.Frame).Calculate() / SquareMetre, 6);
                Assert.Equal(1.44, new FrameOpeningsAreaCalculator(host, manager.Frame).Calculate() / SquareMetre, 6);
                Assert.Equal(14.76, new FrameAreaExcludingOpeningsCalculator(host, manager.Frame).Calculate() / SquareMetre, 6);
            }
        }

        [Fact]
        public void AnArchedProfileInAWallPlaneIsMeasuredAlongItsArcAndNoProfileGivesZero()
        {
            // A 4 x 2 rectangle under a half circle of radius 2, standing in the plane y = 3.
            var curves = new List<Curve>
            {
                Line.CreateBound(new XYZ(1, 3, 0), new XYZ(5, 3, 0)),
                Line.CreateBound(new XYZ(5, 3, 0), new XYZ(5, 3, 2)),
                Arc.Create(new XYZ(5, 3, 2), new XYZ(1, 3, 2), new XYZ(3, 3, 4)),
                Line.CreateBound(new XYZ(1, 3, 2), new XYZ(1, 3, 0)),
            };

            // The tessellated arc is a polygon inside the circle, so a little less than the exact area.
            double exact = 8 + 2 * Math.PI;
            Assert.InRange(new PolygonAreaCalculator(curves).Calculate(), 0.99 * exact, exact);
            Assert.Equal(0, new PolygonAreaCalculator(null).Calculate());
            Assert.Equal(0, new FrameAreaIncludingOpeningsCalculator(null, null).Calculate());
            Assert.Equal(0, new FrameAreaExcludingOpeningsCalculator(null, null).Calculate());
        }
    }
}
