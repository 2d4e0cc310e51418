/*
 * Checks the frame area report and the area calculators. One test frames wall W1 with the stud
 * configuration, then runs the area command with W1 picked and with nothing picked. It captures
 * what the command writes to Console.Out and checks the text. The other test checks the polygon
 * area of an arched profile and that null inputs give zero.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.Commands;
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
        /// <summary>
        /// Square feet per square metre, about 10.764; Revit keeps areas in square feet.
        /// </summary>
        private const double SquareMetre = 1 / (0.3048 * 0.3048);

        [Fact]
        public void FrameAreaReportsTheFramedExampleWallWithAndWithoutItsWindowAndNothingWhenNothingIsPicked()
        {
            var model = new Model();
            FramingTests.SaveStudConfiguration(model.Doc);
            Assert.Equal(Result.Succeeded, FramingTests.Run(model, new FrameCommand(), "W1"));
            var shown = new StringWriter();
            TextWriter console = Console.Out;
            // Redirected before either run, so both runs' messages collect in shown.
            Console.SetOut(shown);
            try
            {
                // The 6000 x 2700 mm wall and its 1200 x 1200 mm window.
                Assert.Equal(Result.Succeeded, FramingTests.Run(model, new FrameAreaCommand(), "W1"));
                // With nothing picked the command still returns Succeeded and only prints its
                // message.
                Assert.Equal(Result.Succeeded, FramingTests.Run(model, new FrameAreaCommand()));
            }
            finally
            {
                // Restored in finally, so a failing run cannot leave later tests writing into
                // shown.
                Console.SetOut(console);
            }

            // 6.0 x 2.7 = 16.2 m² for the wall and 1.2 x 1.2 = 1.44 m² for the window, leaving
            // 16.2 - 1.44 = 14.76 m².
            Assert.Contains("Timber 145: 16.2 m2 including openings, 14.76 m2 excluding openings, 1.44 m2 of openings", shown.ToString());
            Assert.Contains("No framed host was picked.", shown.ToString());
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
            // The exact area is 8 + 2π, about 14.283, so the lower bound is about 14.140.
            Assert.InRange(new PolygonAreaCalculator(curves).Calculate(), 0.99 * exact, exact);
            // Null curves or hosts give 0 rather than throwing.
            Assert.Equal(0, new PolygonAreaCalculator(null).Calculate());
            Assert.Equal(0, new FrameAreaIncludingOpeningsCalculator(null, null).Calculate());
            Assert.Equal(0, new FrameAreaExcludingOpeningsCalculator(null, null).Calculate());
        }
    }
}
