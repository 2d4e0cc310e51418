/*
 * Three test classes check library rules that the framing windows and jobs rest on: XML
 * configuration repositories, geometry and unit helpers, and the view-model helpers
 * ObservableCollectionEx and RuleParameterExtended. The repository test writes configuration files
 * directly with Serializer and reads them back through a new repository over the same folder. That
 * folder is a temporary path unique to the test instance and is deleted in Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Geometry.AreaCalculator;
using MideLia.Repository.Common;
using MideLia.Repository.Configuration.Interfaces;
using MideLia.Revit.UnitUtilities;
using MideLia.Revit.WPFStyles.ObservableCollections;
using MideLia.Utilities.SerializationUtils;
using Xunit;

namespace MideLia.Tests
{
    /// <summary>The configuration repositories the windows and jobs keep their settings in.</summary>
    public class RepositoryRulesTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so each test instance gets its own
        /// folder name.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "MideLiaRepo" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // Directory.Delete throws on a missing folder, hence the check; the true flag removes
            // the files inside as well.
            if (Directory.Exists(_folder))
            {
                Directory.Delete(_folder, true);
            }
        }

        /// <summary>
        /// Minimal configuration with just the two members IConfiguration asks for: a GUID and a
        /// name.
        /// </summary>
        public class Config : IConfiguration
        {
            public string GUID { get; set; }

            public string ConfigurationName { get; set; }
        }

        [Fact]
        public void ConfigurationsAreReadBackSkippingCorruptFilesAndTheDefaultIsFoundByName()
        {
            // The folder does not exist yet when this first repository, built with false, is asked
            // for its configurations, and it lists none.
            Assert.Empty(new XmlConfigurationRepositoryBase<Config>(_folder, false).GetConfigBaseInfo(false));

            var repository = new XmlConfigurationRepositoryBase<Config>(_folder);
            Serializer.SerializeXml(new Config { GUID = "1", ConfigurationName = "Timber" }, Path.Combine(_folder, "a.xml"));
            Serializer.SerializeXml(new Config { GUID = "2", ConfigurationName = "Steel" }, Path.Combine(_folder, "b.xml"));
            // c.xml is cut off mid-tag and cannot be parsed, so the listing below holds only
            // Timber and Steel.
            File.WriteAllText(Path.Combine(_folder, "c.xml"), "<Config><GUID>3</GU");
            // The default is stored by name and persisted, so a fresh repository over the folder
            // finds Steel and its GUID "2".
            repository.DefaultConfigInfo.ConfigurationName = "Steel";
            repository.DefaultConfigInfo.Persist();

            var reread = new XmlConfigurationRepositoryBase<Config>(_folder);

            // The listing keeps a.xml's Timber before b.xml's Steel.
            Assert.Equal(new[] { "Timber", "Steel" }, reread.GetConfigBaseInfo(false).Select(x => x.ConfigurationName));
            Assert.Equal("2", reread.GetDefaultConfig().Item.GUID);
        }
    }

    /// <summary>The geometry and unit rules the framing and export jobs rest on.</summary>
    public class GeometryRulesTests
    {
        [Fact]
        public void BoundLinesMeetOnlyWithinTheirEndsAndParallelLinesNever()
        {
            // A bound line along x from 0 to 10.
            Line horizontal = Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0));

            // A vertical segment at x = 4 crosses within both lines' ends, meeting at (4, 0, 0).
            Assert.True(new XYZ(4, 0, 0).IsAlmostEqualTo(horizontal.GetCurvesIntersectionPoint(Line.CreateBound(new XYZ(4, -1, 0), new XYZ(4, 1, 0)))));
            // x = 12 lies past the horizontal line's end, so two bound lines give null.
            Assert.Null(horizontal.GetCurvesIntersectionPoint(Line.CreateBound(new XYZ(12, -1, 0), new XYZ(12, 1, 0))));
            // An unbound line along x has no ends, so the same crossing does give (12, 0, 0).
            Assert.True(new XYZ(12, 0, 0).IsAlmostEqualTo(Line.CreateUnbound(XYZ.Zero, XYZ.BasisX)
                .GetCurvesIntersectionPoint(Line.CreateBound(new XYZ(12, -1, 0), new XYZ(12, 1, 0)))));
            // A parallel line at y = 1 never meets it, so the result is null.
            Assert.Null(horizontal.GetCurvesIntersectionPoint(Line.CreateBound(new XYZ(0, 1, 0), new XYZ(10, 1, 0))));
        }

        [Fact]
        public void PointsAndLinesAreProjectedOntoAPlaneAlongItsNormal()
        {
            // The plane y = 2 with its normal along y.
            Plane wallFace = Plane.CreateByNormalAndOrigin(XYZ.BasisY, new XYZ(0, 2, 0));

            // Projection along the normal changes only y: (3, 7, 5) lands at (3, 2, 5).
            Assert.True(new XYZ(3, 2, 5).IsAlmostEqualTo(wallFace.PointProjectionOnPlane(new XYZ(3, 7, 5))));
            Line projected = wallFace.LineProjectationOnPlane(Line.CreateBound(new XYZ(0, 0, 0), new XYZ(4, 9, 3)));
            // The end (4, 9, 3) lands at (4, 2, 3); x and z are kept.
            Assert.True(new XYZ(4, 2, 3).IsAlmostEqualTo(projected.GetEndPoint(1)));
        }

        [Fact]
        public void PolygonAreaIsTheSameInAnyPlane()
        {
            var inWall = new List<XYZ> { new XYZ(0, 1, 0), new XYZ(3, 1, 0), new XYZ(3, 1, 2), new XYZ(0, 1, 2) };
            var onFloor = new List<XYZ> { XYZ.Zero, new XYZ(3, 0, 0), new XYZ(3, 2, 0), new XYZ(0, 2, 0) };

            // A 3 by 2 rectangle gives 6 both upright in the plane y = 1 and flat on the floor.
            Assert.Equal(6, PolygonIn3DPlaneAreaCalculator.GetPolygonArea(inWall), 9);
            Assert.Equal(6, PolygonIn3DPlaneAreaCalculator.GetPolygonArea(onFloor), 9);
            // Two points enclose nothing, so the area is 0.
            Assert.Equal(0, PolygonIn3DPlaneAreaCalculator.GetPolygonArea(onFloor.Take(2).ToList()));
        }

        [Fact]
        public void InternalFeetAreWrittenInMillimetresRoundedAwayFromZero()
        {
            // 600 mm stored in feet is written back as 600.
            Assert.Equal(600, MyUnit.ConvertFromApiWithRounding(600 / 304.8, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, null));
            // 0.005 mm comes back as 0.01, rounded away from zero rather than to even.
            Assert.Equal(0.01, MyUnit.ConvertFromApiWithRoundingSpecified(0.005 / 304.8, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, null), 9);
            // 12.5 mm comes back as 13 with both trailing flags set.
            Assert.Equal(13, MyUnit.ConvertFromApiWithRounding(12.5 / 304.8, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, null, true, true));
        }
    }

    /// <summary>The view-model rules of the configuration windows.</summary>
    public class UiRulesTests
    {
        /// <summary>
        /// An item that raises PropertyChanged for any name on demand.
        /// </summary>
        private class Item : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            public void Change(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        [Fact]
        public void ItemChangesArePassedOnWhileTheItemIsInTheCollection()
        {
            var first = new Item();
            var collection = new ObservableCollectionEx<Item>(new[] { first });
            var heard = new List<string>();
            // ItemPropertyChanged passes on each item's PropertyChanged with its property name.
            collection.ItemPropertyChanged += (sender, e) => heard.Add(e.PropertyName);
            var later = new Item();
            // An item added after construction is listened to as well.
            collection.Add(later);

            first.Change("Spacing");
            later.Change("Width");
            // Once removed, the first item's change is no longer passed on, so "Ignored" is never
            // heard.
            collection.Remove(first);
            first.Change("Ignored");

            Assert.Equal(new[] { "Spacing", "Width" }, heard);
        }

        [Fact]
        public void LengthsAreWrittenAndReadInTheDocumentsUnits()
        {
            var metric = new Document();
            var parameter = new RuleParameterExtended();

            // 600 mm is given in feet and written to ValueString in the document's length unit.
            parameter.SetValueDouble(metric, UnitType.UT_Length, 600 / 304.8, false);

            Assert.Equal("600", parameter.ValueString);
            Assert.Equal(600 / 304.8, parameter.GetValueDoubleFromDoubleOfFractional(metric, UnitType.UT_Length, -1), 9);
            // Feet-and-inches text is read too: 1' 6" is 1.5 ft.
            parameter.ValueString = "1' 6\"";
            Assert.Equal(1.5, parameter.GetValueDoubleFromDoubleOfFractional(metric, UnitType.UT_Length, -1), 9);
            // Text that does not parse yields the default -1 passed in.
            parameter.ValueString = "12 apples";
            Assert.Equal(-1, parameter.GetValueDoubleFromDoubleOfFractional(metric, UnitType.UT_Length, -1));
        }
    }
}
