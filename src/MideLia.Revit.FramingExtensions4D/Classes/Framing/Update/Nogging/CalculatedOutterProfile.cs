using System;
using System.Collections.Generic;
using System.Linq;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging
{
    /// <summary>
    /// A frame member a nogging row can run into, seen the same way whether it is a plate, a
    /// frame end, a stud or a sloped sill/header piece.
    /// </summary>
    public class OutterProfileSegment
    {
        public const string TopTag = "TOP";
        public const string BottomTag = "BOTTOM";
        public const string SideTag = "SIDE";

        public OutterProfileSegment(ProfileCurve curveOfProfile, string uid, string tag, object source)
        {
            CurveOfProfile = curveOfProfile;
            UID = uid;
            TMP_TAG = tag;
            Source = source;
        }

        /// <summary>The member's curve and beams.</summary>
        public ProfileCurve CurveOfProfile { get; }

        /// <summary>Uid of the frame segment the member comes from.</summary>
        public string UID { get; }

        /// <summary>TOP / BOTTOM for plates, SIDE for frame ends, else the segment's own tag.</summary>
        public string TMP_TAG { get; set; }

        /// <summary>The frame segment (ProfileSegment or VerticalFrameSegment) this wraps.</summary>
        public object Source { get; }

        /// <summary>Width of the member across the frame, which is the flange a nogging meets.</summary>
        public double B => CurveOfProfile?.GetB() ?? 0;

        public bool IsBottomPlate() => TMP_TAG == BottomTag;

        public bool IsTopPlate() => TMP_TAG == TopTag;

        public bool IsBottomOrTopPlate() => IsBottomPlate() || IsTopPlate();

        /// <summary>The member's curve, or null when it has none.</summary>
        public Curve GetCurve()
        {
            try
            {
                return CurveOfProfile?.GetCurve();
            }
            catch
            {
                return null;
            }
        }
    }

    /// <summary>
    /// One place where a nogging line meets a member of the frame outline: the point, the member's
    /// curve, the member and the opening it belongs to.
    /// </summary>
    public class CurveAndSegmentInfo
    {
        public CurveAndSegmentInfo(XYZ point, Curve c, OutterProfileSegment seg, string openingUid, string joinedOpeningUid, bool hasElement)
        {
            Point = point;
            C = c;
            Seg = seg;
            OpeningUid = openingUid;
            JoinedOpeningUid = joinedOpeningUid;
            HasElement = hasElement;
        }

        /// <summary>Where the nogging line meets the member (null for an entry that is not an intersection).</summary>
        public XYZ Point { get; set; }

        /// <summary>The member's curve on the frame plane.</summary>
        public Curve C { get; set; }

        public OutterProfileSegment Seg { get; set; }

        /// <summary>Uid of the opening the member frames, null or empty when it frames none.</summary>
        public string OpeningUid { get; set; }

        /// <summary>Uid of the joined opening the member belongs to, when there is one.</summary>
        public string JoinedOpeningUid { get; set; }

        /// <summary>True when a placed element stands on the member (not a virtual bound).</summary>
        public bool HasElement { get; set; }

        /// <summary>The placed member the curve was taken from (null for a virtual bound).</summary>
        public Element ElementUsedToGenerateCurve { get; set; }

        /// <summary>
        /// The plane through the member's centre line square to the frame, at the intersection:
        /// a nogging piece ending on this member is lengthened or cut to it.
        /// </summary>
        public EndLengthen CurvePlane { get; set; }

        public bool HasOpeningAttached() => !string.IsNullOrWhiteSpace(OpeningUid);

        /// <summary>True when both belong to the same opening (or the same joined opening).</summary>
        public bool IsEqualOpenings(CurveAndSegmentInfo other)
        {
            if (other == null || !HasOpeningAttached() || !other.HasOpeningAttached())
            {
                return false;
            }
            if (OpeningUid == other.OpeningUid)
            {
                return true;
            }
            return !string.IsNullOrWhiteSpace(JoinedOpeningUid) && JoinedOpeningUid == other.JoinedOpeningUid;
        }

        public CurveAndSegmentInfo CloneAt(XYZ point) =>
            new CurveAndSegmentInfo(point, C, Seg, OpeningUid, JoinedOpeningUid, HasElement)
            {
                ElementUsedToGenerateCurve = ElementUsedToGenerateCurve,
                CurvePlane = CurvePlane
            };
    }

    /// <summary>
    /// The frame outline turned into the list of members a nogging line can meet, so that a row
    /// is cut into pieces between consecutive intersections.
    /// </summary>
    public class CalculatedOutterProfile
    {
        private readonly OutterProfile _outter;
        private readonly WallFramingManager _frameManager;
        private readonly Document _doc;
        private readonly XYZ _frameStartToEndDir;
        private readonly TotalFrame _frame;
        private readonly FrameDatumPlane _profilePlane;
        private readonly bool _applyBridging;
        private readonly bool _takeAllWallEndStuds;
        private readonly bool _includeSplitedStuds;
        private readonly bool _isSecondaryStudSystem;
        private readonly Predicate<EndFrameSegment> _shouldBeToExternalWallEndStud;

        public CalculatedOutterProfile(OutterProfile outter, WallFramingManager frameManager, Document doc,
            XYZ frameStartToEndDir, TotalFrame frame, FrameDatumPlane profilePlane, bool applyBridging,
            bool takeAllWallEndStuds = false, bool includeSplitedStuds = false, bool isSecondaryStudSystem = false,
            Predicate<EndFrameSegment> shouldBeToExternalWallEndStud = null)
        {
            _outter = outter ?? new OutterProfile();
            _frameManager = frameManager;
            _doc = doc;
            _frameStartToEndDir = frameStartToEndDir;
            _frame = frame;
            _profilePlane = profilePlane;
            _applyBridging = applyBridging;
            _takeAllWallEndStuds = takeAllWallEndStuds;
            _includeSplitedStuds = includeSplitedStuds;
            _isSecondaryStudSystem = isSecondaryStudSystem;
            _shouldBeToExternalWallEndStud = shouldBeToExternalWallEndStud;

            Calculate();
        }

        /// <summary>Studs and other inner vertical members, with their openings (Point is null).</summary>
        public List<CurveAndSegmentInfo> VerticalAndOpenings { get; } = new List<CurveAndSegmentInfo>();

        /// <summary>Horizontal and sloped inner pieces with their openings (Point is null).</summary>
        public List<CurveAndSegmentInfo> HorizontalAndOpenings { get; } = new List<CurveAndSegmentInfo>();

        /// <summary>Top and bottom plates (Point is null).</summary>
        public List<CurveAndSegmentInfo> TopBottom { get; } = new List<CurveAndSegmentInfo>();

        /// <summary>Frame end members (Point is null).</summary>
        public List<CurveAndSegmentInfo> Sides { get; } = new List<CurveAndSegmentInfo>();

        public bool IsSecondaryStudSystem => _isSecondaryStudSystem;

        public bool ApplyBridging => _applyBridging;

        /// <summary>Every member a nogging line is tested against.</summary>
        public IEnumerable<CurveAndSegmentInfo> GetAll() =>
            TopBottom.Concat(Sides).Concat(VerticalAndOpenings).Concat(HorizontalAndOpenings);

        private void Calculate()
        {
            foreach (var bottom in _outter.BottomProfile ?? new List<ProfileSegment>())
            {
                AddProfileSegment(bottom, OutterProfileSegment.BottomTag);
            }
            foreach (var top in _outter.TopProfile ?? new List<ProfileSegment>())
            {
                AddProfileSegment(top, OutterProfileSegment.TopTag);
            }

            foreach (var side in _outter.SideProfile ?? new List<EndFrameSegment>())
            {
                if (side?.ProfileCurve == null)
                {
                    continue;
                }
                // A frame end without members is still an edge of the frame, so a row ends there;
                // the filter only decides which ends are kept when not all are wanted.
                if (!_takeAllWallEndStuds && _shouldBeToExternalWallEndStud != null && !_shouldBeToExternalWallEndStud(side))
                {
                    continue;
                }
                AddVertical(Sides, side, OutterProfileSegment.SideTag, null, null);
            }

            foreach (var vertical in _outter.VerticalsAndOpenings ?? new List<Tuple<VerticalFrameSegment, string, string>>())
            {
                if (vertical?.Item1?.ProfileCurve == null)
                {
                    continue;
                }
                AddVertical(VerticalAndOpenings, vertical.Item1, vertical.Item1.TMP_TAG, vertical.Item2, vertical.Item3);
            }

            foreach (var horizontal in _outter.HorizontalsAndOpenings ?? new List<Tuple<VerticalFrameSegment, string>>())
            {
                if (horizontal?.Item1?.ProfileCurve == null)
                {
                    continue;
                }
                AddVertical(HorizontalAndOpenings, horizontal.Item1, horizontal.Item1.TMP_TAG, horizontal.Item2, null);
            }
        }

        private void AddProfileSegment(ProfileSegment segment, string tag)
        {
            if (segment?.ProfileCurve == null)
            {
                return;
            }
            var seg = new OutterProfileSegment(segment.ProfileCurve, segment.UID, tag, segment);
            var curve = OnPlane(seg.GetCurve());
            if (curve != null)
            {
                TopBottom.Add(new CurveAndSegmentInfo(null, curve, seg, null, null, HasBeams(segment.ProfileCurve))
                {
                    ElementUsedToGenerateCurve = FirstBeam(segment.ProfileCurve)
                });
            }
        }

        private void AddVertical(List<CurveAndSegmentInfo> into, VerticalFrameSegment segment, string tag, string openingUid, string joinedOpeningUid)
        {
            var seg = new OutterProfileSegment(segment.ProfileCurve, segment.UID, tag, segment);
            bool hasBeams = HasBeams(segment.ProfileCurve);

            // A stud split into pieces is met by a row wherever one of its pieces stands, so the
            // pieces are added one by one instead of the whole segment line.
            if (_includeSplitedStuds && _doc != null && segment.ProfileCurve.HasSplits())
            {
                bool added = false;
                foreach (var beam in segment.GetAllBeams(_doc))
                {
                    var beamCurve = OnPlane((beam.Location as LocationCurve)?.Curve);
                    if (beamCurve != null)
                    {
                        into.Add(new CurveAndSegmentInfo(null, beamCurve, seg, openingUid, joinedOpeningUid, true)
                        {
                            ElementUsedToGenerateCurve = beam
                        });
                        added = true;
                    }
                }
                if (added)
                {
                    return;
                }
            }

            var curve = OnPlane(seg.GetCurve());
            if (curve != null)
            {
                into.Add(new CurveAndSegmentInfo(null, curve, seg, openingUid, joinedOpeningUid, hasBeams)
                {
                    ElementUsedToGenerateCurve = hasBeams ? FirstBeam(segment.ProfileCurve) : null
                });
            }
        }

        private Element FirstBeam(ProfileCurve curve)
        {
            try
            {
                return _doc != null ? curve.GetAllBeams(_doc).FirstOrDefault() : null;
            }
            catch
            {
                return null;
            }
        }

        private static EndLengthen GetCurvePlane(Curve memberCurve, XYZ point, XYZ frameNormal)
        {
            try
            {
                XYZ along = memberCurve is Line line
                    ? line.Direction
                    : memberCurve.GetEndPoint(1) - memberCurve.GetEndPoint(0);
                if (frameNormal == null || along.IsZeroLength())
                {
                    return null;
                }
                XYZ normal = along.CrossProduct(frameNormal);
                if (normal.IsZeroLength())
                {
                    return null;
                }
                return new EndLengthen(normal.Normalize(), point);
            }
            catch
            {
                return null;
            }
        }

        private bool HasBeams(ProfileCurve curve)
        {
            try
            {
                return _doc != null ? curve.GetAllBeams(_doc).Any() : curve.HasFramingBeams();
            }
            catch
            {
                return false;
            }
        }

        private Curve OnPlane(Curve curve, FrameDatumPlane datumPlane = null)
        {
            if (curve == null)
            {
                return null;
            }
            var plane = (datumPlane ?? _profilePlane)?.FramePlane;
            if (plane == null)
            {
                return curve;
            }
            try
            {
                return ProjectionUtils.CurveProjectionOnPlane(curve, plane) ?? curve;
            }
            catch
            {
                return curve;
            }
        }

        /// <summary>
        /// Every point where the line meets the plates and frame ends, and with includeInnerMembers
        /// also the studs and pieces inside. The points are ordered along neededCurveDirection
        /// (else the line's direction), so consecutive entries bound one nogging piece.
        /// </summary>
        public List<CurveAndSegmentInfo> GetIntersections(Curve line, bool includeInnerMembers = false, XYZ neededCurveDirection = null, FrameDatumPlane datumPlane = null)
        {
            var result = new List<CurveAndSegmentInfo>();
            if (line == null)
            {
                return result;
            }

            var lineOnPlane = OnPlane(line, datumPlane);
            XYZ frameNormal = (datumPlane ?? _profilePlane)?.FramePlane?.Normal;
            var members = includeInnerMembers ? GetAll() : TopBottom.Concat(Sides);
            foreach (var member in members)
            {
                var memberCurve = datumPlane != null && datumPlane != _profilePlane ? OnPlane(member.C, datumPlane) : member.C;
                List<XYZ> points = null;
                try
                {
                    points = memberCurve.GetIntersectPointsReal(lineOnPlane);
                }
                catch
                {
                }
                if (points == null)
                {
                    continue;
                }
                foreach (var point in points.Where(p => p != null))
                {
                    var hit = member.CloneAt(point);
                    hit.CurvePlane = GetCurvePlane(memberCurve, point, frameNormal);
                    result.Add(hit);
                }
            }

            if (result.Count > 1)
            {
                XYZ direction = neededCurveDirection;
                if ((direction == null || direction.IsZeroLength()) && line is Line straight)
                {
                    direction = straight.Direction;
                }
                if (direction == null || direction.IsZeroLength())
                {
                    direction = _frameStartToEndDir;
                }
                if (direction != null && !direction.IsZeroLength())
                {
                    direction = direction.Normalize();
                    // An unbound line has no end points, only its origin.
                    XYZ origin = lineOnPlane is Line l && !l.IsBound ? l.Origin : lineOnPlane.GetEndPoint(0);
                    result = result.OrderBy(x => (x.Point - origin).DotProduct(direction)).ToList();
                }
            }

            return result;
        }
    }
}
