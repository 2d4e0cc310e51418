using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D;
using MideLia.Revit.FramingExtensions4D.Classes.Commands;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Utilities.AppDomainUtils;
using Xunit;

namespace MideLia.Tests
{
    /// <summary>
    /// Job 1 (and 21) on other hosts than a wood wall drawn on its centre: the Frame button sets the tool state
    /// from the picked host and the frame's configuration.
    /// </summary>
    public class FramingHostKindTests : OwnSettingsFolderTests
    {
        private const double Mm = 1 / 304.8;
        private readonly Model _model = new Model();

        public FramingHostKindTests()
        {
            FramingTests.SaveStudConfiguration(_model.Doc);
        }

        public override void Dispose()
        {
            base.Dispose();
            GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.WallFrame;
            GLOBAL_STATE.TOOL_TYPE = WallPlusType.Wood;
        }

        /// <summary>The frame members made, with their axis ends in millimetres.</summary>
        private List<Tuple<FamilyInstance, XYZ, XYZ>> Frame(string host)
        {
            Assert.Equal(Result.Succeeded, FramingTests.Run(_model, new FrameCommand(), host));
            return new FilteredElementCollector(_model.Doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
                .Where(x => x.Location is LocationCurve && x.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming)
                .Select(x => Tuple.Create(x, ((LocationCurve)x.Location).Curve.GetEndPoint(0) / Mm, ((LocationCurve)x.Location).Curve.GetEndPoint(1) / Mm))
                .ToList();
        }

        [Fact]
        public void FrameOnTheFloorLaysItsMembersInTheMiddleOfTheFloor()
        {
            List<Tuple<FamilyInstance, XYZ, XYZ>> members = Frame("F1");

            // The floor (8000..12000 by 0..3000) is 150 thick under Level 2 (2800): its plane is at 2725.
            Assert.True(members.Count > 4);
            Assert.All(members, m => Assert.True(Math.Abs(m.Item2.Z - 2725) < 1e-6 && Math.Abs(m.Item3.Z - 2725) < 1e-6));
            // Joists every 400 mm run across the floor between its plates.
            Assert.Contains(members, m => Math.Abs(m.Item2.X - 8422.5) < 1e-6 && Math.Abs(m.Item3.X - 8422.5) < 1e-6
                                          && Math.Abs(Math.Abs(m.Item3.Y - m.Item2.Y) - 2910) < 1e-6);
        }

        [Fact]
        public void FrameOnTheRoofLaysItsMembersInItsStructureLayerAlongTheSlope()
        {
            List<Tuple<FamilyInstance, XYZ, XYZ>> members = Frame("R1");

            // R1 (14000..18000 by 0..3000) rises at 30 degrees from its edge at y = 0 on Level 2 (2800), 300 thick
            // across the slope: the middle of its structure layer is 150 across under its top, plumb above y at
            // 2800 + y tan 30 + 150 / cos 30.
            Assert.Equal(FrameHostType.RoofFrame, GLOBAL_STATE.FRAME_HOST_TYPE);
            Assert.True(members.Count > 4);
            Assert.All(members.SelectMany(m => new[] { m.Item2, m.Item3 }), p =>
            {
                Assert.InRange(p.Y, 0, 3000);
                Assert.Equal(2800 + p.Y * Math.Tan(Math.PI / 6) + 150 / Math.Cos(Math.PI / 6), p.Z, 6);
            });
            // Rafters every 400 mm run up the slope.
            Assert.Contains(members, m => Math.Abs(m.Item2.X - 14422.5) < 1e-6 && Math.Abs(m.Item3.X - 14422.5) < 1e-6
                                          && Math.Abs(m.Item3.Y - m.Item2.Y) > 2900);
        }

        [Fact]
        public void FrameOnASteelWallMakesPlatesAndStudsOfTheGeneratedTypes()
        {
            List<Tuple<FamilyInstance, XYZ, XYZ>> members = Frame("S1");

            // The structure layer is 100 wide: U plates 104 deep, C studs 100 deep, made in the Steel Stud family.
            Assert.Equal(new[] { "C10042-12", "U10442-12" }, members.Select(m => m.Item1.Symbol.Name).Distinct().OrderBy(x => x));
            FamilySymbol plate = members.Select(m => m.Item1.Symbol).First(x => x.Name == "U10442-12");
            Assert.Equal("Steel Stud", plate.FamilyName);
            Assert.Equal(104 * Mm, plate.LookupParameter("h").AsDouble(), 9);
            Assert.Equal(2, members.Count(m => m.Item1.Symbol.Name == "U10442-12"));
        }

        [Fact]
        public void FrameOnAWallDrawnOnItsExteriorFaceLaysItsStudsInItsStructureLayer()
        {
            List<Tuple<FamilyInstance, XYZ, XYZ>> members = Frame("W3");

            // W3 runs along y = 12000, its exterior face; 13 of finish, then the 145 of structure: the middle
            // of the structure is at 12000 - 13 - 72.5.
            Assert.True(members.Count > 4);
            Assert.All(members, m => Assert.Equal(11914.5, m.Item2.Y, 6));
        }
    }
}
