using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.Extentions.Calculate.Intersections;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalStud;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Split;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T
{
    /// <summary>
    /// Places the members of T joins: at the centre line of the wall ending on the frame (moved
    /// into the gap of the layer when the layer is split there), the members of the join's custom
    /// connection are laid out side by side across the join, each fitted between the plates. The
    /// join keeps its members in its centre segment, in the order of the connection's items.
    /// </summary>
    public static class TJoinUpdater
    {
        public static void CreateUpdateTJoin(FramingHost frameHost, Document doc, TotalFrame frame,
            List<Tuple<TJoinInfo, SegmentSplitInfo>> tJoins, Level level, List<OrientedXYZBox> openingBoxes,
            HostObjectProfileInLayer wallsProfile)
        {
            var frameManager = WallFramingManager.GetFrameManager(frameHost, frame);
            FrameDatumPlane plane = wallsProfile.ProfilePlane;
            XYZ leftToRight = plane.LeftToRight.Normalize();
            foreach (var tJoinAndGap in tJoins.Where(x => x?.Item1?.CenterSegment?.ProfileCurve != null))
            {
                TJoinInfo tJoin = tJoinAndGap.Item1;
                VerticalFrameSegment segment = tJoin.CenterSegment;
                Line centre = segment.ProfileCurve.GetLine();
                FrameDatumPlane gap = tJoinAndGap.Item2?.SplitPlane;
                if (gap != null)
                {
                    double delta = (gap.FramePlane.Origin - centre.Evaluate(0.5, true)).DotProduct(leftToRight);
                    centre = (Line)centre.CreateTransformed(Transform.CreateTranslation(leftToRight * delta));
                    segment.ProfileCurve.SetCurve(centre);
                }

                var lines = GetMemberLines(frameManager, tJoin, centre, doc, wallsProfile.GetCurrentLayerWidth())
                    .Select(x => new { Line = segment.GetInsertCurve(plane, doc, frame,
                        uid => frame.SearchTopProfileSegment(uid), uid => frame.SearchBottomProfileSegment(uid),
                        c: x.Item1, findIntersections: true), Symbol = x.Item2 })
                    .Where(x => x.Line != null && !AdditionalStudUpdater.IsInOpening(frameManager, x.Line, openingBoxes))
                    .ToList();
                PlaceMembers(frameManager, segment, lines.Select(x => Tuple.Create(x.Line, x.Symbol)).ToList(), level);
            }
        }

        /// <summary>
        /// The line and type of each member of the join: the members of the connection's items
        /// laid out across the join around its centre line, or one stud of the frame's type on the
        /// centre line when the connection has no members.
        /// </summary>
        private static List<Tuple<Line, FamilySymbol>> GetMemberLines(WallFramingManager frameManager, TJoinInfo tJoin, Line centre,
            Document doc, double layerWidth)
        {
            var connection = tJoin.ConnectionConfig?.CustomConnection;
            if (connection == null || !connection.HasDefinedBeams())
            {
                return new List<Tuple<Line, FamilySymbol>> { Tuple.Create(centre, frameManager.FramingSymbols.VerticalStudSymbol.Symbol) };
            }
            FrameDatumPlane plane = frameManager.DatumPlane;
            var items = new CustomJoinAnalyzer(connection, layerWidth, doc)
                .AnalyzeT(centre.GetEndPoint(0), plane.LeftToRight, plane.Normal, plane.Normal);
            return items.Where(x => x.Symbol?.Symbol != null)
                .Select(x => Tuple.Create((Line)centre.CreateTransformed(
                    Transform.CreateTranslation(x.TranslationFromZeroXAxis + x.TranslationFromXAxisToYAxis)), x.Symbol.Symbol))
                .ToList();
        }

        /// <summary>
        /// Moves the segment's members onto the lines in order (creating the missing ones) and
        /// deletes the members left over.
        /// </summary>
        internal static void PlaceMembers(WallFramingManager frameManager, VerticalFrameSegment segment, List<Tuple<Line, FamilySymbol>> lines, Level level)
        {
            TotalFrame frame = frameManager.Frame;
            Document doc = frameManager.FrameHost.Document;
            bool disallowJoins = frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins ?? false;
            if (segment.ProfileCurve.FramingBeamsMngr == null)
            {
                segment.ProfileCurve.FramingBeamsMngr = new FramingBeamsManager(lines.FirstOrDefault()?.Item2);
            }
            var slots = segment.ProfileCurve.FramingBeamsMngr.FramingBeams
                        ?? (segment.ProfileCurve.FramingBeamsMngr.FramingBeams = new List<FramingBeam>());
            for (int i = 0; i < lines.Count; i++)
            {
                var beam = i < slots.Count ? slots[i]?.GetBeam(doc) as FamilyInstance : null;
                if (BeamCreator.IsBeamLocked(beam))
                {
                    continue;
                }
                if (beam != null)
                {
                    beam.AssignLocationCurve(lines[i].Item1, lines[i].Item2, segment.ProfileCurve.FramingBeamsMngr, disallowJoins);
                }
                else
                {
                    beam = frame.GetCreateBeamData().CreateBeam(frameManager.FrameHost.UniqueId, doc, lines[i].Item2, level, lines[i].Item1, disallowJoins);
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
                beam.SetCenterAndOtherCommonParameters(frame.GetCreateBeamData(), isForCompundStructur: false);
            }
            for (int i = slots.Count - 1; i >= lines.Count; i--)
            {
                var surplus = slots[i]?.GetBeam(doc);
                if (surplus != null)
                {
                    doc.Delete(surplus.Id);
                }
                slots.RemoveAt(i);
            }
        }
    }
}
