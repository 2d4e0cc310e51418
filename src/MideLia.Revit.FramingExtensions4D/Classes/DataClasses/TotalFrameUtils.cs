using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB.ExtensibleStorage;
using MideLia.CompoundStructureExtensions.Utilities;
using MideLia.CompoundStructureExtensions.Classes;
using MideLia.Revit.FramingExtensions4D.Classes.Peristance;
using MideLia.Revit.FramingExtensions4D.Classes.Peristance.Frame;
using MideLia.Utilities.SerializationUtils;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// Reading a frame's members: one segment a member for the members of vertical segments, the
    /// outer and inner plates of a plate segment, the frame's width between its end studs and its
    /// verticals for splitting.
    /// </summary>
    public static class TotalFrameUtils
    {
        private const double Tolerance = 1e-3;

        /// <summary>
        /// Adds one segment for each member of the vertical segment (a segment with several
        /// members side by side becomes several), tagged, with the opening (and joined opening)
        /// they belong to. Members that are not square to the frame's start-to-end direction
        /// (diagonal cripples) are added only when allowed.
        /// </summary>
        public static void AddSeparateSegments(VerticalFrameSegment segment,
            List<Tuple<VerticalFrameSegment, string, string>> segments, Document doc, FamilySymbol framingSymbol,
            XYZ startToEndDirection, string tag, string openingUid, string joinedOpeningUid = null, bool allowDiagonal = false)
        {
            if (segment == null || segments == null)
            {
                return;
            }
            foreach (VerticalFrameSegment single in GetSeparateSegments(segment, doc, framingSymbol, startToEndDirection, tag, allowDiagonal, true, false))
            {
                segments.Add(new Tuple<VerticalFrameSegment, string, string>(single, openingUid, joinedOpeningUid));
            }
        }

        /// <summary>
        /// Adds one segment for each member of the vertical segment. With a new framing manager
        /// each added segment holds its own member list; a segment with no members is added
        /// itself (with the given type) when asked.
        /// </summary>
        public static void AddSeparateSegments(VerticalFrameSegment segment, ref List<VerticalFrameSegment> segments,
            Document doc, FamilySymbol framingSymbol, XYZ startToEndDirection, string tag, bool allowDiagonal,
            bool initalizeNewFramingManager, bool includeSegmentsWithNoBeams)
        {
            if (segment == null)
            {
                return;
            }
            if (segments == null)
            {
                segments = new List<VerticalFrameSegment>();
            }
            segments.AddRange(GetSeparateSegments(segment, doc, framingSymbol, startToEndDirection, tag, allowDiagonal,
                initalizeNewFramingManager, includeSegmentsWithNoBeams));
        }

        private static List<VerticalFrameSegment> GetSeparateSegments(VerticalFrameSegment segment, Document doc,
            FamilySymbol framingSymbol, XYZ startToEndDirection, string tag, bool allowDiagonal,
            bool initalizeNewFramingManager, bool includeSegmentsWithNoBeams)
        {
            var result = new List<VerticalFrameSegment>();
            List<FramingBeam> framingBeams = segment.ProfileCurve?.FramingBeamsMngr?.FramingBeams ?? new List<FramingBeam>();
            bool anyMember = false;
            foreach (FramingBeam framingBeam in framingBeams.Where(x => x != null))
            {
                foreach (FamilyInstance beam in framingBeam.GetBeamAndSplittedBeams(doc))
                {
                    Curve curve = beam?.GetLocationCurveCurve();
                    if (curve == null)
                    {
                        continue;
                    }
                    anyMember = true;
                    if (!allowDiagonal && startToEndDirection != null
                        && Math.Abs(curve.GetVectorOfCurve().Normalize().DotProduct(startToEndDirection.Normalize())) > Tolerance)
                    {
                        continue;
                    }
                    var single = new VerticalFrameSegment(curve, segment.Number, segment.Side, beam.Symbol ?? framingSymbol)
                    {
                        TMP_TAG = string.IsNullOrEmpty(tag) ? segment.TMP_TAG : tag,
                        TMP_TAG2 = segment.TMP_TAG2,
                        TMP_TAG3 = segment.TMP_TAG3,
                        UID = segment.UID,
                        TopUID = segment.TopUID,
                        BottomUID = segment.BottomUID
                    };
                    if (initalizeNewFramingManager)
                    {
                        single.ProfileCurve.FramingBeamsMngr = new FramingBeamsManager(beam.Symbol ?? framingSymbol);
                    }
                    single.ProfileCurve.FramingBeamsMngr.FramingBeams = new List<FramingBeam> { new FramingBeam(beam, framingBeam, framingBeam.Tag) };
                    result.Add(single);
                }
            }
            if (!anyMember && includeSegmentsWithNoBeams && segment.ProfileCurve?.GetCurve() != null)
            {
                result.Add(new VerticalFrameSegment(segment.ProfileCurve.GetCurve(), segment.Number, segment.Side, framingSymbol)
                {
                    TMP_TAG = string.IsNullOrEmpty(tag) ? segment.TMP_TAG : tag,
                    UID = segment.UID,
                    TopUID = segment.TopUID,
                    BottomUID = segment.BottomUID
                });
            }
            return result;
        }

        /// <summary>
        /// The members of the plate segment nearest its profile curve (the outermost plates: the
        /// lowest bottom plates, the highest top plates).
        /// </summary>
        public static List<FamilyInstance> GetSegmentMostBottomBeam(Document doc, ProfileSegment segment, bool includeHeaderBraceBeams)
        {
            return GetBeamsByDistanceToProfile(doc, segment, includeHeaderBraceBeams, true);
        }

        /// <summary>
        /// The top plate segment's members farthest from its profile curve (its lowest plates).
        /// </summary>
        public static List<FamilyInstance> GetTopSegmentMostBottomBeams(Document doc, ProfileSegment segment, bool includeHeaderBraceBeams)
        {
            return GetBeamsByDistanceToProfile(doc, segment, includeHeaderBraceBeams, false);
        }

        /// <summary>
        /// The bottom plate segment's members farthest from its profile curve (its highest plates).
        /// </summary>
        public static List<FamilyInstance> GetBottomSegmentMostTopBeams(Document doc, ProfileSegment segment, bool includeHeaderBraceBeams)
        {
            return GetBeamsByDistanceToProfile(doc, segment, includeHeaderBraceBeams, false);
        }

        private static List<FamilyInstance> GetBeamsByDistanceToProfile(Document doc, ProfileSegment segment, bool includeHeaderBraceBeams, bool nearest)
        {
            Curve profile = segment?.ProfileCurve?.GetCurve();
            if (profile == null)
            {
                return new List<FamilyInstance>();
            }
            Curve unbound = profile.Clone();
            if (unbound.IsBound)
            {
                unbound.MakeUnbound();
            }
            var withDistance = segment.ProfileCurve.GetAllBeams(doc, includeHeaderBraceBeams)
                .Where(x => x?.GetLocationCurveCurve() != null)
                .Select(x => new { Beam = x, Distance = unbound.Distance(x.GetLocationCurveCurve().Evaluate(0.5, true)) })
                .ToList();
            if (!withDistance.Any())
            {
                return new List<FamilyInstance>();
            }
            double wanted = nearest ? withDistance.Min(x => x.Distance) : withDistance.Max(x => x.Distance);
            return withDistance.Where(x => Math.Abs(x.Distance - wanted) < Tolerance).Select(x => x.Beam).ToList();
        }

        /// <summary>
        /// The frame's width from the outer face of its left end stud to the outer face of its
        /// right one (without end studs, the host profile's extent along the frame).
        /// </summary>
        public static double GetFrameWidth(Document doc, List<EndFrameSegment> sideSegments, HostObjectProfileInLayer hostProfile, TotalFrame frame)
        {
            return GetFrameWidth(doc, sideSegments, hostProfile, frame, out _, out _);
        }

        /// <summary>
        /// As above; the offsets are the halves of the end studs' widths (how far the frame's
        /// outer faces lie beyond the end stud lines).
        /// </summary>
        public static double GetFrameWidth(Document doc, List<EndFrameSegment> sideSegments, HostObjectProfileInLayer hostProfile,
            TotalFrame frame, out double leftOffset, out double rightOffset)
        {
            leftOffset = 0;
            rightOffset = 0;
            XYZ leftToRight = frame?.CommonWallFrameInfo?.FrameV?.LeftToRight ?? hostProfile?.ProfilePlane?.LeftToRight;
            if (leftToRight == null)
            {
                return 0;
            }
            var ends = (sideSegments ?? new List<EndFrameSegment>())
                .Where(x => x?.ProfileCurve?.GetCurve() != null)
                .Select(x => new { Segment = x, Position = x.ProfileCurve.GetCurve().Evaluate(0.5, true).DotProduct(leftToRight) })
                .OrderBy(x => x.Position)
                .ToList();
            if (ends.Count >= 2)
            {
                leftOffset = ends.First().Segment.ProfileCurve.GetB() / 2;
                rightOffset = ends.Last().Segment.ProfileCurve.GetB() / 2;
                return ends.Last().Position - ends.First().Position + leftOffset + rightOffset;
            }
            if (hostProfile?.Profile != null)
            {
                var positions = new List<double>();
                foreach (Curve curve in hostProfile.Profile)
                {
                    positions.Add(curve.GetEndPoint(0).DotProduct(leftToRight));
                    positions.Add(curve.GetEndPoint(1).DotProduct(leftToRight));
                }
                if (positions.Any())
                {
                    return positions.Max() - positions.Min();
                }
            }
            return 0;
        }

        /// <summary>
        /// The frame's studs with their lines and segment UIDs, for placing splits at a stud.
        /// </summary>
        public static List<LineBeamAndSegmentUID> GetFrameVerticalsForSplitPurposes(TotalFrame frame, Document doc)
        {
            var result = new List<LineBeamAndSegmentUID>();
            if (frame?.VerticalSegmentGroups == null)
            {
                return result;
            }
            foreach (var group in frame.VerticalSegmentGroups.Where(x => x?.Segments != null))
            {
                foreach (VerticalFrameSegment segment in group.Segments.Where(x => x?.ProfileCurve != null))
                {
                    foreach (FamilyInstance beam in segment.ProfileCurve.GetAllBeams(doc))
                    {
                        if (beam?.GetLocationCurveCurve() is Line line)
                        {
                            result.Add(new LineBeamAndSegmentUID(line, segment.UID, beam, StudType.VerticalStud));
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Key of the framed layer list in an element's frame data (layer keys always hold ':').
        /// </summary>
        private const string FramedLayersKey = "FramedLayers";

        /// <summary>
        /// The framed layer list kept in an element's frame data (empty when there is none).
        /// </summary>
        public static LayerFramesInfo GetLayerFramesInfo(this IDictionary<string, string> dict)
        {
            if (dict != null && dict.TryGetValue(FramedLayersKey, out string xml) && !string.IsNullOrEmpty(xml)
                && Serializer.DeserializeXml(xml, typeof(LayerFramesInfo), true) is LayerFramesInfo info)
            {
                return info;
            }
            return new LayerFramesInfo();
        }

        /// <summary>
        /// Writes the framed layer list into the frame data.
        /// </summary>
        public static void SaveLayerFramesToStringMap(IDictionary<string, string> dict, LayerFramesInfo layersFramesInfo)
        {
            dict[FramedLayersKey] = Serializer.SerializeXml(layersFramesInfo ?? new LayerFramesInfo());
        }

        /// <summary>
        /// Removes the frame stored for the layer from the frame data.
        /// </summary>
        public static void DeleteLayerFromStringMap(IDictionary<string, string> dict, HostObjectLayerForConfig layer)
        {
            if (dict != null && layer != null)
            {
                dict.Remove(layer.Key);
            }
        }

        /// <summary>
        /// Removes all frame data from the framed element.
        /// </summary>
        public static void DeleteEntity(FramingHost frameHost)
        {
            frameHost?.DirectFrameHost?.DeleteEntity(WallFrameDataPerisistance.GetOrCreateSchema());
        }

        /// <summary>
        /// The frame stored on the element for the layer, with its layer set; null when the layer
        /// has no frame.
        /// </summary>
        public static TotalFrame GetTotalFrameFromElement(FramingHost frameHost, CompoundStructureLayerInfo layer)
        {
            if (frameHost == null || layer == null)
            {
                return null;
            }
            var layerInfo = new HostObjectLayerForConfig(frameHost.Document, layer);
            IDictionary<string, string> dict = GetFrameData(frameHost.DirectFrameHost);
            if (dict == null || !dict.TryGetValue(layerInfo.Key, out string xml))
            {
                return null;
            }
            TotalFrame frame = ReadFrame(xml);
            if (frame != null)
            {
                frame.LayerInfo = layerInfo;
            }
            return frame;
        }

        /// <summary>
        /// All frames stored on the element, in the order their layers were framed, each with its
        /// layer set where the host still has that layer.
        /// </summary>
        public static List<TotalFrame> GetTotalFramesFromElement(Element element)
        {
            var result = new List<TotalFrame>();
            IDictionary<string, string> dict = GetFrameData(element);
            if (dict == null)
            {
                return result;
            }
            List<CompoundStructureLayerInfo> layers = null;
            try
            {
                layers = new FramingHost(element).ParentHost?.GetAllLayers();
            }
            catch { }
            foreach (string key in dict.GetLayerFramesInfo().FramedLayers)
            {
                if (!dict.TryGetValue(key, out string xml))
                {
                    continue;
                }
                TotalFrame frame = ReadFrame(xml);
                if (frame == null)
                {
                    continue;
                }
                if (layers != null && int.TryParse(key.Substring(key.LastIndexOf(':') + 1), out int layerIndex))
                {
                    CompoundStructureLayerInfo layer = layers.FirstOrDefault(x => x.LayerIndex == layerIndex);
                    if (layer != null)
                    {
                        frame.LayerInfo = new HostObjectLayerForConfig(element.Document, layer);
                    }
                }
                result.Add(frame);
            }
            return result;
        }

        /// <summary>
        /// Takes the host's data into the frame: its UniqueId and kind, and the frame directions
        /// (the given ones, or the host's when none are given).
        /// </summary>
        public static void RefreshInfo(TotalFrame frame, FramingHost frameHost, FrameVectors frameVectors)
        {
            if (frame == null || frameHost == null)
            {
                return;
            }
            if (frame.CommonWallFrameInfo == null)
            {
                frame.CommonWallFrameInfo = new CommonFrameInfo();
            }
            CommonFrameInfo info = frame.CommonWallFrameInfo;
            info.WallUID = frameHost.UniqueId;
            info.FrameHostType = frameHost.FrameHostType;
            info.FrameV = frameVectors ?? frameHost.Fv;
            info.StartToEndDirection = info.FrameV?.LeftToRight == null ? null : new MideLia.Revit.Extentions.Serialization.XYZ(info.FrameV.LeftToRight);
        }

        /// <summary>
        /// The frame holding the member: among the frames stored on the framed element its link
        /// data names, the one with the member (found by its segment, else among all its members).
        /// Null when the member has no link data or no frame holds it.
        /// </summary>
        public static TotalFrame GetFrameFromStud(this FamilyInstance stud)
        {
            if (stud == null || !StudInfo.HasStudInfo(stud))
            {
                return null;
            }
            FramingHost frameHost = StudInfo.GetStudInfoFromElement(stud)?.GetFrameHost(stud.Document);
            if (frameHost == null)
            {
                return null;
            }
            List<TotalFrame> frames = frameHost.GetTotalFramesFromElement();
            return frames.FirstOrDefault(x => x.FindAnySegmentByBeamUid(stud.UniqueId, out StudType _) != null)
                   ?? frames.FirstOrDefault(x => x.GetAllFrameBeams(stud.Document, true).Any(b => b.Id == stud.Id));
        }

        private static IDictionary<string, string> GetFrameData(Element element)
        {
            if (element == null)
            {
                return null;
            }
            Schema schema = WallFrameDataPerisistance.GetOrCreateSchema();
            Entity entity = element.GetEntity(schema);
            return entity.IsValid() ? entity.Get<IDictionary<string, string>>(schema.GetField(WallFrameDataPerisistance.FieldName)) : null;
        }

        private static TotalFrame ReadFrame(string xml)
        {
            return string.IsNullOrEmpty(xml) ? null : Serializer.DeserializeXml(xml, typeof(TotalFrame), true) as TotalFrame;
        }

        /// <summary>
        /// Whether members turned at a join face away from it (the frame's setting).
        /// </summary>
        public static bool RotateFacingAwayFromJoin(TotalFrame frame)
        {
            return frame != null && frame.RotateFacingAwayFromJoin();
        }
    
        /// <summary>
        /// A T join of the framed wall with the wall meeting it: its centre line where the wall
        /// meets the framed layer, the stud type, the join type of the configuration; a cross join
        /// is marked as such and named after its second wall.
        /// </summary>
        public static TJoinInfo CreateTJoinInfo(WallAndInteger connection, Document doc, FramingHost frameHost, Wall connectingWall,
            FamilySymbol studSymbol, TJoinType tJoinType, HostObjectProfileInLayer profile)
        {
            var tJoin = new TJoinInfo
            {
                JoinType = tJoinType,
                ConnectorWallUID = connectingWall?.UniqueId
            };
            Line center = GetCenterLine(connection, doc, frameHost, connectingWall, profile);
            if (connection != null && connection.IsCrossJoin)
            {
                Curve coreLine = connection.GetCrossJoinMainCoreLine(out Wall joinedWall);
                if (coreLine != null)
                {
                    tJoin.TConnectionType = TJoinConnectionType.Cross;
                    if (joinedWall != null)
                    {
                        tJoin.ConnectorWallUID = joinedWall.UniqueId;
                    }
                }
            }
            tJoin.CenterSegment = new VerticalFrameSegment(center, 0, FrameSide.Undefined, studSymbol);
            return tJoin;
        }

        /// <summary>
        /// The centre line of a T join: through the point where the meeting wall's end (or, for a
        /// cross join, the main wall's line) reaches the framed layer's plane, up the frame over
        /// the whole height of the host's profile.
        /// </summary>
        public static Line GetCenterLine(WallAndInteger connection, Document doc, FramingHost frameHost, Wall connectingWall,
            HostObjectProfileInLayer profile)
        {
            Curve wallLine = connection != null && connection.IsCrossJoin
                ? connection.GetCrossJoinMainCoreLine(out _)
                : (connectingWall?.Location as LocationCurve)?.Curve;
            if (wallLine == null || profile?.ProfilePlane?.FramePlane == null)
            {
                return null;
            }
            int end = connection != null && !connection.IsCrossJoin ? connection.End : 0;
            Plane plane = profile.ProfilePlane.FramePlane;
            XYZ bottomToTop = profile.ProfilePlane.BottomToTop.Normalize();

            // Where the meeting wall's line crosses the plane (its end when it runs along it).
            XYZ start = wallLine.GetEndPoint(end);
            XYZ other = wallLine.GetEndPoint(1 - end);
            double d0 = plane.Normal.DotProduct(start - plane.Origin);
            double d1 = plane.Normal.DotProduct(other - plane.Origin);
            XYZ point = Math.Abs(d0 - d1) > Tolerance ? start + (other - start) * (d0 / (d0 - d1)) : start - plane.Normal * d0;

            var heights = new List<double>();
            if (profile.Profile != null)
            {
                foreach (Curve curve in profile.Profile)
                {
                    heights.Add(curve.GetEndPoint(0).DotProduct(bottomToTop));
                    heights.Add(curve.GetEndPoint(1).DotProduct(bottomToTop));
                }
            }
            if (!heights.Any())
            {
                return null;
            }
            double pointHeight = point.DotProduct(bottomToTop);
            XYZ bottom = point + bottomToTop * (heights.Min() - pointHeight);
            XYZ top = point + bottomToTop * (heights.Max() - pointHeight);
            return bottom.DistanceTo(top) > Tolerance ? Line.CreateBound(bottom, top) : null;
        }
    }
}
