using System;
using System.Collections.Generic;
using System.Linq;
using MideLia.Geometry;
using MideLia.Revit.Extentions.Calculate.Intersections;
using MideLia.Revit.FramingExtensions4D.Classes.Bounding;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update
{
    /// <summary>
    /// Entry points for building the nogging (bridging) rows of a frame and the checks shared by
    /// the row builders.
    /// </summary>
    public static class NoggingsUpdater
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// Creates or updates the rows of one nogging manager. Both rows of the manager are built
        /// by the two-row updater; a failure leaves the frame without the rows.
        /// </summary>
        public static void CreateUpdateNoggings(NoggingsManager nm, FramePolygon framePolygon, Document doc,
            TotalFrame frame, FramingHost frameHost,
            HostObjectProfileInLayer wallsProfile, FramingUpdater framingUpdater,
            List<OrientedXYZBox> openingBoxes, List<OrientedXYZBox> openingBoxesRealHeight, bool isCutOpenings,
            FamilySymbol verticalSymbol,
            List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
        {
            if (nm?.Settings?.Settings == null || !nm.Settings.Settings.InsertNoggings)
            {
                return;
            }
            DiagonalNoggingUpdater.CreateUpdateNoggings(nm, framePolygon, doc, frame, frameHost, wallsProfile,
                framingUpdater, openingBoxes ?? new List<OrientedXYZBox>(),
                openingBoxesRealHeight ?? openingBoxes ?? new List<OrientedXYZBox>(), isCutOpenings, verticalSymbol,
                openingBoxesFromElements ?? new List<OrientedBoundingBoxFromElements>());
        }

        /// <summary>
        /// Builds one array (1 or 2) of the manager: the manager lays out the rows' pieces, each
        /// piece gets a nogging of the settings' type (the vertical symbol when that type is not
        /// found), reusing the array's members placed before, and its ends are fitted to the
        /// members it runs between. Unless the openings cut the noggings, a piece running into an
        /// opening's elements is left out. Members left over are deleted.
        /// </summary>
        public static void CreateUpdateNoggngsInner(TwoArrayNoggingsManager manager, NoggingsManager nm, Document doc,
            TotalFrame frame, FramingHost frameHost, FramingUpdater framingUpdater, bool isCutOpenings, int arrayIndex,
            FamilySymbol verticalSymbol, List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
        {
            var previous = (arrayIndex == 1 ? nm.Noggings : nm.Noggings2) ?? new List<HorizontalFrameSegment>();
            var oldBeams = previous.Where(x => x != null).SelectMany(x => x.GetAllBeams(doc)).ToList();
            var pieces = manager.CalculateArrayNoggings(arrayIndex) ?? new List<HorizontalFrameSegment>();

            NoggingInfo settings = nm.Settings.Settings;
            settings.UpdateTypeInfo(doc);
            FamilySymbol symbol = (settings.IsTypeFoundInCurrentProject ? doc.GetElement(settings.TypeUID) as FamilySymbol : null) ?? verticalSymbol;
            Level level = framingUpdater._frameManager.FrameHostLevel;
            bool disallowJoins = frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins ?? false;
            int reused = 0;
            foreach (HorizontalFrameSegment piece in pieces.Where(x => x?.ProfileCurve != null))
            {
                Curve curve = piece.ProfileCurve.GetCurve();
                FamilyInstance beam;
                if (reused < oldBeams.Count)
                {
                    beam = oldBeams[reused++];
                    beam.AssignLocationCurve(curve, symbol, null, disallowJoins);
                }
                else
                {
                    beam = frame.GetCreateBeamData().CreateBeam(frameHost.UniqueId, doc, symbol, level, curve, disallowJoins);
                }
                if (beam == null)
                {
                    continue;
                }
                if (!isCutOpenings && (openingBoxesFromElements ?? new List<OrientedBoundingBoxFromElements>())
                        .Any(x => x != null && !x.IsEmpty && x.IsIntersecting(beam, false)))
                {
                    doc.Delete(beam.Id);
                    continue;
                }
                piece.ProfileCurve.FramingBeamsMngr = new FramingBeamsManager(symbol);
                piece.ProfileCurve.FramingBeamsMngr.AddFramingBeam(new FramingBeam(beam));
                beam.SetStartData(piece.JoinsToOnStart);
                beam.SetEndData(piece.JoinsToOnEnd);
            }
            for (int i = reused; i < oldBeams.Count; i++)
            {
                doc.Delete(oldBeams[i].Id);
            }
        }

        /// <summary>
        /// True when the noggings cut through the studs, so the studs are placed as split pieces
        /// and the pieces have to be tracked.
        /// </summary>
        public static bool IsSplitingStuds(TotalFrame frame, NoggingInfo noggingInfo)
        {
            if (noggingInfo == null)
            {
                return false;
            }
            return noggingInfo.InsertNoggings && noggingInfo.CutType == BridgingCutType.BridgingElementCutsOtherElements;
        }

        /// <summary>
        /// Vertical noggings go first when one of them cuts the other elements: the horizontal
        /// rows placed afterwards then meet the continuous vertical noggings.
        /// </summary>
        public static bool ShouldVerticalNoggingsBePlacedPriorToHorizontal(NoggingsConfiguration verticalNoggings)
        {
            try
            {
                return verticalNoggings?.Noggings != null &&
                       verticalNoggings.Noggings.Any(x => CutsOthers(x?.Settings));
            }
            catch
            {
                return false;
            }
        }

        /// <summary>The same decision, read from the frame's vertical nogging managers.</summary>
        public static bool ShouldVerticalNoggingsBePlacedPriorToHorizontal(NoggingManagers verticalNoggingManagers)
        {
            try
            {
                return verticalNoggingManagers?.Managers != null &&
                       verticalNoggingManagers.Managers.Any(x => CutsOthers(x?.Settings?.Settings));
            }
            catch
            {
                return false;
            }
        }

        private static bool CutsOthers(NoggingInfo info) =>
            info != null && info.InsertNoggings && info.CutType == BridgingCutType.BridgingElementCutsOtherElements;

        /// <summary>
        /// Whether a nogging piece may run between two consecutive intersections of a row: the two
        /// points must differ, the piece must lie inside the frame outline, it may not run along a
        /// single plate, and unless crossTopBottomToStud is set it may not join two plates.
        /// </summary>
        public static bool IsNoggingBetweenSegmentsValid(CurveAndSegmentInfo current, CurveAndSegmentInfo next,
            bool crossTopBottomToStud, FramePolygon framePolygon, Document doc, FrameDatumPlane datumPlane)
        {
            if (current?.Point == null || next?.Point == null)
            {
                return false;
            }
            if (current.Point.IsAlmostEqualTo(next.Point))
            {
                return false;
            }

            if (current.Seg != null && next.Seg != null)
            {
                // Both ends on the same plate: the "piece" would lie along the plate.
                if (current.Seg.IsBottomOrTopPlate() && next.Seg.IsBottomOrTopPlate())
                {
                    if (current.Seg.UID != null && current.Seg.UID == next.Seg.UID)
                    {
                        return false;
                    }
                    if (!crossTopBottomToStud && current.Seg.TMP_TAG == next.Seg.TMP_TAG)
                    {
                        return false;
                    }
                }
            }

            XYZ middle = (current.Point + next.Point) / 2.0;
            if (datumPlane != null)
            {
                try
                {
                    middle = datumPlane.PushPointsOnPlane(middle);
                }
                catch
                {
                }
            }

            if (framePolygon != null)
            {
                try
                {
                    return framePolygon.IsInside(middle, false);
                }
                catch
                {
                }
            }
            return true;
        }

        /// <summary>
        /// Whether the nogging lines found for a piece can be used: they must have length and must
        /// not lie along one of the frame's vertical members (a piece laid on a stud).
        /// </summary>
        public static bool IsNoggingBetweenSegmentsValid(FrameAsCurveModel frameCurveModel, Curve noggingCenterLine,
            Curve noggingBottomLine, Document doc)
        {
            if (noggingCenterLine == null || noggingBottomLine == null)
            {
                return false;
            }
            try
            {
                if (noggingCenterLine.Length < Tolerance || noggingBottomLine.Length < Tolerance)
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }

            var verticals = frameCurveModel?.Outter?.VerticalsAndOpenings;
            if (verticals == null)
            {
                return true;
            }

            foreach (var vertical in verticals)
            {
                Curve memberCurve = null;
                try
                {
                    memberCurve = vertical?.Item1?.ProfileCurve?.GetCurve();
                }
                catch
                {
                }
                if (memberCurve == null)
                {
                    continue;
                }
                if (LiesAlong(noggingCenterLine, memberCurve))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>True when the curve is parallel to the member line and its middle is on that line.</summary>
        private static bool LiesAlong(Curve curve, Curve member)
        {
            if (!(curve is Line line) || !(member is Line memberLine))
            {
                return false;
            }
            if (!line.Direction.CrossProduct(memberLine.Direction).IsZeroLength())
            {
                return false;
            }
            XYZ middle = (line.GetEndPoint(0) + line.GetEndPoint(1)) / 2.0;
            XYZ toMiddle = middle - memberLine.GetEndPoint(0);
            XYZ offAxis = toMiddle - memberLine.Direction.Multiply(toMiddle.DotProduct(memberLine.Direction));
            if (offAxis.GetLength() > 0.001)
            {
                return false;
            }
            double along = toMiddle.DotProduct(memberLine.Direction);
            return along >= -0.001 && along <= memberLine.Length + 0.001;
        }
    }
}
