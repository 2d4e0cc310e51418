using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.GeometryAnalyzer.Analyzers.ReintersectOnLayerByPlane;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    /// <summary>
    /// Shared part of the top and bottom plate profile calculators: the frame plane the profile is
    /// pushed on, the profile center where the left and right runs meet, the sloped faces the
    /// profile edges join, and the links between cut segments and the whole (uncut) segments they
    /// are cut from.
    /// </summary>
    public class ProfileModelCalculatorBase
    {
        /// <summary>
        /// Setting key under which a segment keeps the normal of the sloped face its edge joins.
        /// </summary>
        public const string SlopedFaceNormalSettingKey = "ThisProfileCurveJoinsToSlopedFaceWithNormal";

        private const double Tolerance = 1e-6;

        protected readonly TotalFrame _frame;
        protected readonly FramingHost _frameHost;
        protected readonly double _coreLayerWidth;
        protected readonly ProfileEdgeCurvesWithSlopedFaceInfo _profileCurvesWithJoinedSlopedFaceInfo;

        public ProfileModelCalculatorBase(FrameDatumPlane datumPlane, XYZ profileCenterPoint, TotalFrame frame,
            FramingHost frameHost, double coreLayerWidth, ProfileEdgeCurvesWithSlopedFaceInfo profileCurvesWithJoinedSlopedFaceInfo)
        {
            DatumPlane = datumPlane;
            ProfileTopCenterPoint = profileCenterPoint;
            _frame = frame;
            _frameHost = frameHost;
            _coreLayerWidth = coreLayerWidth;
            _profileCurvesWithJoinedSlopedFaceInfo = profileCurvesWithJoinedSlopedFaceInfo;
        }

        public FrameDatumPlane DatumPlane { get; }

        /// <summary>
        /// The profile point where the left run ends and the right run starts.
        /// </summary>
        public XYZ ProfileTopCenterPoint { get; set; }

        /// <summary>
        /// When false the whole profile is kept in one (left) run, as for opening header and sill
        /// profiles.
        /// </summary>
        public bool UseCenterAnSplitToLeftRightSegmnetGroups { get; set; } = true;

        /// <summary>
        /// Stores on each segment the normal of the sloped face its curve joins, when the frame
        /// host's profile edges were matched with sloped faces.
        /// </summary>
        protected void SetSegmentSlopedFaceInfo<T>(List<T> segments) where T : ProfileSegment
        {
            if (segments == null || _profileCurvesWithJoinedSlopedFaceInfo == null)
            {
                return;
            }
            foreach (T segment in segments.Where(x => x?.ProfileCurve != null))
            {
                Curve curve = segment.ProfileCurve.GetCurve();
                if (curve == null)
                {
                    continue;
                }
                var edge = _profileCurvesWithJoinedSlopedFaceInfo.FindEdge(curve);
                XYZ normal = edge != null && edge.IsSloped ? edge.FaceNormal : null;
                if (normal != null)
                {
                    segment.SetSetting(SlopedFaceNormalSettingKey, new SerializableXYZ(normal));
                }
                else
                {
                    segment.RemoveSetting(SlopedFaceNormalSettingKey);
                }
            }
        }

        /// <summary>
        /// Links every cut segment (left run in order, then right run from the center on) to the
        /// uncut segment it lies on. The uncut segment takes its node links, side, number and pitch
        /// from its pieces; it is placed (flagged on its first piece) when openings cut it into
        /// pieces, unless the cut pieces have priority because the profile had to be recalculated.
        /// </summary>
        protected void FillUncutInfo<TS, TN>(Document doc, List<FrameOpening> frameOpenings, List<TS> uncutSegments,
            List<TS> leftSegments, List<TS> rightSegments, List<TN> profileNodes, bool prioritizeCutSegments,
            bool isProfileRecalculationRequired)
            where TS : ProfileSegment
            where TN : ProfileNode
        {
            if (uncutSegments == null)
            {
                return;
            }
            var cutSegments = new List<TS>();
            if (leftSegments != null)
            {
                cutSegments.AddRange(leftSegments.Where(x => x != null));
            }
            if (rightSegments != null)
            {
                var right = rightSegments.Where(x => x != null).ToList();
                right.Reverse();
                cutSegments.AddRange(right);
            }
            foreach (TS segment in cutSegments)
            {
                segment.UnCutSegment = null;
                segment.PlaceUncutSegment = false;
            }

            bool cutHasPriority = prioritizeCutSegments && isProfileRecalculationRequired;
            foreach (TS uncut in uncutSegments.Where(x => x?.ProfileCurve != null))
            {
                Line uncutLine = uncut.ProfileCurve.GetLine();
                if (uncutLine == null)
                {
                    continue;
                }
                List<TS> pieces = cutSegments.Where(x => x.UnCutSegment == null && LiesOn(x, uncutLine)).ToList();
                if (pieces.Count == 0)
                {
                    continue;
                }
                pieces = pieces.OrderBy(x => uncutLine.GetEndPoint(0).DistanceTo(x.ProfileCurve.GetStartPoint())).ToList();
                foreach (TS piece in pieces)
                {
                    piece.UnCutSegment = uncut;
                }
                uncut.Side = pieces[0].Side;
                uncut.Number = pieces[0].Number;
                uncut.Pitch = pieces[0].Pitch;
                uncut.PitchOnZPlane = pieces[0].PitchOnZPlane;
                uncut.Length = uncutLine.Length;
                if (profileNodes != null)
                {
                    SetUncutLeftProfileNode(uncut, pieces, profileNodes);
                    SetUncutRightProfileNode(uncut, pieces, profileNodes);
                }
                bool cutByOpenings = pieces.Count > 1 || frameOpenings != null && frameOpenings.Count > 0 && uncutLine.Length - pieces.Sum(x => x.ProfileCurve.GetLength()) > Tolerance;
                pieces[0].PlaceUncutSegment = cutByOpenings && !cutHasPriority;
            }
        }

        /// <summary>
        /// Gives the uncut segment the left node of the piece that starts where it starts (the
        /// first piece when none does), when that node is one of the profile's nodes.
        /// </summary>
        public static void SetUncutLeftProfileNode<TS, TN>(TS uncutSegment, List<TS> pieces, List<TN> profileNodes)
            where TS : ProfileSegment
            where TN : ProfileNode
        {
            if (uncutSegment?.ProfileCurve == null || pieces == null || pieces.Count == 0 || profileNodes == null)
            {
                return;
            }
            XYZ start = uncutSegment.ProfileCurve.GetStartPoint();
            TS piece = pieces.FirstOrDefault(x => x?.ProfileCurve != null &&
                                                   (x.ProfileCurve.GetStartPoint().IsAlmostEqualTo(start) || x.ProfileCurve.GetEndPoint().IsAlmostEqualTo(start)))
                       ?? pieces.First();
            string nodeUid = piece.ProfileCurve != null && piece.ProfileCurve.GetEndPoint().IsAlmostEqualTo(start)
                ? piece.RightNodeUID
                : piece.LeftNodeUID;
            if (!string.IsNullOrWhiteSpace(nodeUid) && profileNodes.Any(x => x.UID == nodeUid))
            {
                uncutSegment.LeftNodeUID = nodeUid;
            }
        }

        /// <summary>
        /// Gives the uncut segment the right node of the piece that ends where it ends (the last
        /// piece when none does), when that node is one of the profile's nodes.
        /// </summary>
        public static void SetUncutRightProfileNode<TS, TN>(TS uncutSegment, List<TS> pieces, List<TN> profileNodes)
            where TS : ProfileSegment
            where TN : ProfileNode
        {
            if (uncutSegment?.ProfileCurve == null || pieces == null || pieces.Count == 0 || profileNodes == null)
            {
                return;
            }
            XYZ end = uncutSegment.ProfileCurve.GetEndPoint();
            TS piece = pieces.LastOrDefault(x => x?.ProfileCurve != null &&
                                                  (x.ProfileCurve.GetEndPoint().IsAlmostEqualTo(end) || x.ProfileCurve.GetStartPoint().IsAlmostEqualTo(end)))
                       ?? pieces.Last();
            string nodeUid = piece.ProfileCurve != null && piece.ProfileCurve.GetStartPoint().IsAlmostEqualTo(end)
                ? piece.LeftNodeUID
                : piece.RightNodeUID;
            if (!string.IsNullOrWhiteSpace(nodeUid) && profileNodes.Any(x => x.UID == nodeUid))
            {
                uncutSegment.RightNodeUID = nodeUid;
            }
        }

        /// <summary>
        /// True when both ends of the segment lie on the (bounded) line.
        /// </summary>
        private static bool LiesOn(ProfileSegment segment, Line line)
        {
            if (segment?.ProfileCurve == null)
            {
                return false;
            }
            return IsOnLine(segment.ProfileCurve.GetStartPoint(), line) && IsOnLine(segment.ProfileCurve.GetEndPoint(), line);
        }

        private static bool IsOnLine(XYZ point, Line line)
        {
            if (point == null)
            {
                return false;
            }
            XYZ p0 = line.GetEndPoint(0);
            XYZ p1 = line.GetEndPoint(1);
            double length = p0.DistanceTo(p1);
            if (length < Tolerance)
            {
                return point.IsAlmostEqualTo(p0);
            }
            return point.DistanceTo(p0) + point.DistanceTo(p1) - length < 1e-4;
        }
    }
}
