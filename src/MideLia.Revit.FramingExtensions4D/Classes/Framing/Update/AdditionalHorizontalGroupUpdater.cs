using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Revit.Extentions.Calculate.Intersections;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update
{
    /// <summary>
    /// Places the horizontal elements the user added to a frame. A group stands on its vertical
    /// line (the created segment): its rows are laid along that line from the bottom or the top
    /// (first array: offset, spacing, number of rows), and each row runs across the frame between
    /// the nearest vertical members on either side of the line (the frame ends where there is
    /// none). Rows inside an opening are left out. Elements added as external elements stay as the
    /// user placed them.
    /// </summary>
    public class AdditionalHorizontalGroupUpdater
    {
        private const double Tolerance = 1e-6;

        private readonly FramingUpdater _framingUpdater;

        public AdditionalHorizontalGroupUpdater(FramingUpdater framingUpdater)
        {
            _framingUpdater = framingUpdater;
        }

        public void UpdateHorizontalAdditionalElements(TotalFrame frame, WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes)
        {
            foreach (AdditionalElementCreateData group in frame.AdditionalElementsManager?.GetAllHorizontal() ?? new List<AdditionalElementCreateData>())
            {
                try
                {
                    UpdateGroup(group, frame, frameManager, openingBoxes);
                }
                catch
                {
                    // A group that cannot be placed keeps its members; the other groups go on.
                }
            }
        }

        /// <summary>
        /// The group as the frame holds it (the same segment), so changes to it are kept with the
        /// frame; null when the frame does not hold it.
        /// </summary>
        public static AdditionalElementCreateData GetMainGroupElementAdditionHorizontal(AdditionalElementCreateData data, TotalFrame frame)
        {
            if (data == null)
            {
                return null;
            }
            return frame?.AdditionalElementsManager?.GetAllHorizontal()
                .FirstOrDefault(x => ReferenceEquals(x, data)
                                     || (x.CreatedSegment != null && data.CreatedSegment != null && x.CreatedSegment.UID == data.CreatedSegment.UID));
        }

        internal void UpdateGroup(AdditionalElementCreateData group, TotalFrame frame, WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes)
        {
            if (group?.CreatedSegment?.ProfileCurve == null || group.HorizontalAdditionalElementType == AdditionalHorizontalElementType.AddedAsExternalElement)
            {
                return;
            }
            Document doc = frameManager.FrameHost.Document;
            List<Line> rows = GetRowLines(group, frame, doc, openingBoxes);

            ProfileCurve profileCurve = group.CreatedSegment.ProfileCurve;
            FamilySymbol symbol = GetSymbol(group, doc, profileCurve);
            if (profileCurve.FramingBeamsMngr == null)
            {
                profileCurve.FramingBeamsMngr = new FramingBeamsManager(symbol);
            }
            List<FramingBeam> slots = profileCurve.FramingBeamsMngr.FramingBeams ??
                                      (profileCurve.FramingBeamsMngr.FramingBeams = new List<FramingBeam>());
            bool disallowJoins = frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins ?? false;

            for (int i = 0; i < rows.Count; i++)
            {
                FamilyInstance beam = i < slots.Count ? slots[i]?.GetBeam(doc) as FamilyInstance : null;
                if (beam != null)
                {
                    if (!beam.IsBeamLocked())
                    {
                        beam.AssignLocationCurve(rows[i], symbol, profileCurve.FramingBeamsMngr, disallowJoins);
                    }
                    continue;
                }
                beam = frame.GetCreateBeamData().CreateBeam(frameManager.FrameHost.UniqueId, doc, symbol, frameManager.FrameHostLevel, rows[i], disallowJoins);
                if (beam == null)
                {
                    continue;
                }
                if (i < slots.Count)
                {
                    slots[i] = new FramingBeam(beam, slots[i]);
                }
                else
                {
                    slots.Add(new FramingBeam(beam));
                }
            }
            // Rows that are no longer there take their members with them.
            for (int i = slots.Count - 1; i >= rows.Count; i--)
            {
                slots[i]?.RemoveAll(doc);
                slots.RemoveAt(i);
            }
        }

        private static FamilySymbol GetSymbol(AdditionalElementCreateData group, Document doc, ProfileCurve profileCurve)
        {
            FamilySymbol symbol = string.IsNullOrWhiteSpace(group.TypeUID) ? null : doc.GetElement(group.TypeUID) as FamilySymbol;
            return symbol ?? profileCurve.FramingBeamsMngr?.GetDefaultSymbol(doc);
        }

        /// <summary>
        /// The insert line of every row of the group that lies on the group's line and outside the
        /// openings.
        /// </summary>
        private static List<Line> GetRowLines(AdditionalElementCreateData group, TotalFrame frame, Document doc, List<OrientedXYZBox> openingBoxes)
        {
            var result = new List<Line>();
            Line line = group.CreatedSegment.ProfileCurve.GetLine();
            ArrayNoggings array = group.NoggingSettings?.Settings?.Array1 ?? group.Array1;
            if (line == null || array == null)
            {
                return result;
            }
            XYZ up = frame.CommonWallFrameInfo.FrameV.BottomToTop;
            XYZ leftToRight = frame.CommonWallFrameInfo.FrameV.LeftToRight;
            XYZ bottom = line.GetEndPoint(0).DotProduct(up) <= line.GetEndPoint(1).DotProduct(up) ? line.GetEndPoint(0) : line.GetEndPoint(1);
            double height = line.Length;
            bool fromTop = array.ArrayDirection.IsFromTop();
            List<Line> verticals = frame.GetVerticalBeams(doc)
                .Select(x => (x.Location as LocationCurve)?.Curve as Line)
                .Where(x => x != null && VectorUtils.IsParallel(x.Direction, up))
                .ToList();

            for (int k = 0; k < System.Math.Max(array.Number, 1); k++)
            {
                double along = array.Offset + k * array.Spacing;
                double level = fromTop ? height - along : along;
                if (level < -Tolerance || level > height + Tolerance)
                {
                    break;
                }
                XYZ point = bottom + up * level;
                Line row = GetRowBetweenVerticals(point, leftToRight, up, verticals, frame);
                if (row != null && !openingBoxes.Any(box => IsInside(box, (row.GetEndPoint(0) + row.GetEndPoint(1)) / 2)))
                {
                    result.Add(row);
                }
            }
            return result;
        }

        /// <summary>
        /// The row through the point from the nearest vertical member on its left to the nearest on
        /// its right (members that reach the row's height); a frame end stands in where there is
        /// no member.
        /// </summary>
        private static Line GetRowBetweenVerticals(XYZ point, XYZ leftToRight, XYZ up, List<Line> verticals, TotalFrame frame)
        {
            double? left = null;
            double? right = null;
            foreach (Line vertical in verticals)
            {
                double low = System.Math.Min(vertical.GetEndPoint(0).DotProduct(up), vertical.GetEndPoint(1).DotProduct(up));
                double high = System.Math.Max(vertical.GetEndPoint(0).DotProduct(up), vertical.GetEndPoint(1).DotProduct(up));
                double pointLevel = point.DotProduct(up);
                if (pointLevel < low - Tolerance || pointLevel > high + Tolerance)
                {
                    continue;
                }
                double distance = (vertical.GetEndPoint(0) - point).DotProduct(leftToRight);
                if (distance > Tolerance && (right == null || distance < right))
                {
                    right = distance;
                }
                else if (distance < -Tolerance && (left == null || distance > left))
                {
                    left = distance;
                }
            }
            left = left ?? EndDistance(frame.GetLeftEndFrameSegment(), point, leftToRight);
            right = right ?? EndDistance(frame.GetRightEndFrameSegment(), point, leftToRight);
            if (left == null || right == null || right - left <= Tolerance)
            {
                return null;
            }
            return Line.CreateBound(point + leftToRight * left.Value, point + leftToRight * right.Value);
        }

        private static double? EndDistance(EndFrameSegment end, XYZ point, XYZ leftToRight)
        {
            return end?.ProfileCurve == null ? (double?)null : (end.ProfileCurve.GetStartPoint() - point).DotProduct(leftToRight);
        }

        /// <summary>
        /// The point lies within the box, measured in the box's own axes.
        /// </summary>
        private static bool IsInside(OrientedXYZBox box, XYZ point)
        {
            box.GetBoxPointsTransformed(out XYZ min, out XYZ max);
            XYZ local = box.GetTransform().Inverse.OfPoint(point);
            return local.X >= min.X - Tolerance && local.X <= max.X + Tolerance
                   && local.Y >= min.Y - Tolerance && local.Y <= max.Y + Tolerance
                   && local.Z >= min.Z - Tolerance && local.Z <= max.Z + Tolerance;
        }
    }
}
