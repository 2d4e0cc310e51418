/*
 * Describes one vertical framing member line and computes the line its beams are inserted along. A
 * segment carries a ProfileCurve with its framing-beam manager, a side, a number, and TopUID and
 * BottomUID keys that point to the top and bottom profile segments it joins. GetInsertCurve starts
 * from the profile line, which may be replaced by a passed line or a pushed copy. It then resolves
 * the two joined segments through search delegates, can extend the line to meet them, and trims
 * both ends by offsets from the top and bottom offset calculators. VerticalFrameSegmentGroup
 * gathers segments under one side and number and forwards beam queries to each. Most methods
 * swallow exceptions and return a default or partial result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using MideLia.Revit.Extentions.Calculate.Intersections;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.ProfileOffset;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Services.Search;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using MideLia.Utilities;
using Autodesk.Revit.DB;
using static MideLia.Geometry.CurveUtils;
using static MideLia.Geometry.IntersectionUtils;
using static MideLia.Geometry.LineUtils;
using static MideLia.Geometry.PointUtils;
using static MideLia.Geometry.VectorUtils;
using static MideLia.ElementUtils.HostObjectUtilities;
using static MideLia.Geometry.LocationUtils;
using MideLia.Revit.FramingExtensions4D.Classes.Profile.BottomProfileSegmentTypes;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using Autodesk.Revit.UI;
#pragma warning disable 1591

// ReSharper disable once CheckNamespace
namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses {
    /// <summary>
    /// Рама линия наружных / внутренних стен 
    /// </summary>
    public class VerticalFrameSegment : IProfileCurve {

        #region Temp

        /// <summary>
        /// Excluded from XML serialization, so these three values are not persisted with the
        /// segment.
        /// </summary>
        [XmlIgnore]
        public string TMP_TAG {
            get;
            set;
        }

        [XmlIgnore]
        public string TMP_TAG2 {
            get;
            set;
        }

        [XmlIgnore]
        public string TMP_TAG3 {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// Key for the top profile segment, looked up through the top search delegate or
        /// frame.SearchTopProfileSegment; a blank value means no top join is looked up.
        /// </summary>
        public string TopUID {
            get;
            set;
        }


        /// <summary>
        /// Key for the bottom profile segment, used the same way as TopUID through the bottom
        /// search paths.
        /// </summary>
        public string BottomUID {
            get;
            set;
        }

        /// <summary>
        /// The curve constructor sets this to a new GUID, the parameterless one leaves it null, and
        /// CloneWithUID overwrites it with the source's value.
        /// </summary>
        public string UID {
            get;
            set;
        }

        /// <summary>
        /// Written onto beams as the left/right flag pair by SetSideParameterToBeam.
        /// </summary>
        public FrameSide Side {
            get;
            set;
        }

        /// <summary>
        /// Кривая профиля сегмента рамы
        /// </summary>
        public ProfileCurve ProfileCurve {
            get;
            set;
        }


        public int Number {
            get;
            set;
        }


        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances; this one
        /// leaves ProfileCurve and UID null.
        /// </summary>
        public VerticalFrameSegment() {
        }

        public VerticalFrameSegment(Curve curve, int number, FrameSide side, FamilySymbol framingSymbol = null) {
            ProfileCurve = new ProfileCurve(curve, framingSymbol);
            Number = number;
            Side = side;
            UID = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Builds a segment from the beam's location curve and symbol, with number 0 and side Left.
        /// The beam manager is taken by reference from the given implementation. When a UID is
        /// given, the manager is replaced by an XML deep copy that holds only whatever Find returns
        /// for that UID. Any exception returns null.
        /// </summary>
        public static VerticalFrameSegment Convert(FamilyInstance beam, IProfileCurve profileCurveImplementation, string takeOnlySignleFramingBeamWithUid = "") {
            try {
                var segment = new VerticalFrameSegment( MideLia.Geometry.LocationUtils.GetLocationCurveCurve( beam ), 0, FrameSide.Left, beam.Symbol );
                segment.ProfileCurve.FramingBeamsMngr = profileCurveImplementation.ProfileCurve.FramingBeamsMngr;
                if (!string.IsNullOrWhiteSpace(takeOnlySignleFramingBeamWithUid)) {
                    // Copying first means clearing FramingBeams below leaves the source
                    // implementation's beam list intact.
                    segment.ProfileCurve.FramingBeamsMngr = ObjectCopier.CloneXML(segment.ProfileCurve.FramingBeamsMngr);
                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Clear();
                    var frame = profileCurveImplementation.ProfileCurve.FramingBeamsMngr.Find(takeOnlySignleFramingBeamWithUid);
                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(frame);
                }
                return segment;
            }
            catch { }
            return null;
        }


        /// <summary>
        /// MemberwiseClone copies references, so the clone and this instance share one
        /// ProfileCurve, and the beam list assigned below is visible through both.
        /// </summary>
        public VerticalFrameSegment CloneWithUID(VerticalFrameSegment additionalData) {
            var clone = MemberwiseClone() as VerticalFrameSegment;
            clone.UID = additionalData.UID;
            clone.ProfileCurve.FramingBeamsMngr.FramingBeams = additionalData.ProfileCurve.FramingBeamsMngr.FramingBeams;
            return clone;
        }
        /// <summary>
        /// The as-cast yields an EndFrameSegment only when this instance is one at runtime. UID,
        /// beams, Rotate180 and PreviousSheathingState are always taken from the source.
        /// ConnectionConfig and EndType are taken only under the conditions below.
        /// </summary>
        public EndFrameSegment CloneWithUID(EndFrameSegment additionalData) {
            var clone = MemberwiseClone() as EndFrameSegment;
            clone.UID = additionalData.UID;
            clone.ProfileCurve.FramingBeamsMngr.FramingBeams = additionalData.ProfileCurve.FramingBeamsMngr.FramingBeams;
            clone.Rotate180 = additionalData.Rotate180;
            // take stays true unless the F-split flip states disagree. A flipped clone needs a
            // flipped source, and a clone with an unflipped F-split join rejects a flipped source.
            // For example, a flipped clone with an unflipped source gives false.
            bool take = true;
            if (clone.IsFSplitedEndAndFlippedToOpposite) {
                if (!additionalData.IsFSplitedEndAndFlippedToOpposite) {
                    take = false;
                }
            } else if (WallJoinTypeUtils.IsFSplittedJoin( clone.JoinType ) && additionalData.IsFSplitedEndAndFlippedToOpposite) {
                take = false;
            }
            if (take && additionalData.JoinType==clone.JoinType) {
                clone.ConnectionConfig = additionalData.ConnectionConfig;
                // A triangular end keeps its own EndType even when the config is copied.
                if (!clone.IsTriangle()) {
                    clone.EndType = additionalData.EndType;
                }
            }
            clone.PreviousSheathingState = additionalData.PreviousSheathingState;
            return clone;
        }

        /// <summary>
        /// Reorders arguments so the line c comes earlier, and calls the main overload with
        /// topBottomOffsetToLastBeamExternal false and addTopBottomOffsets true.
        /// </summary>
        public Line GetInsertCurve(FrameDatumPlane datumPlane, Line c, Document doc, TotalFrame totalWallFrame, Func<string, ProfileSegment> topSearch, Func<string, ProfileSegment> bottomSearch, XYZ pushVector = null, double offset = 0, bool findIntersections = false, bool pushDownDirZ = false, bool addBottomOffset = true, bool addTopOffset = true) => GetInsertCurve(datumPlane, doc, totalWallFrame, topSearch, bottomSearch, pushVector, offset, c, findIntersections, false, true, pushDownDirZ, addBottomOffset, addTopOffset);

        /// <summary>
        /// Builds the insert line in three stages: pick the base line, optionally extend it to the
        /// joined top and bottom segments, then move its start up by the bottom offset and its end
        /// back by the top offset.
        /// </summary>
        public Line GetInsertCurve(FrameDatumPlane datumPlane, Document doc, TotalFrame frame, Func<string, ProfileSegment> topSearch, Func<string, ProfileSegment> bottomSearch, XYZ pushVector = null, double offset = 0, Line c = null, bool findIntersections = false, bool topBottomOffsetToLastBeamExternal = false, bool addTopBottomOffsets = true, bool pushDownDirZ = false, bool addBottomOffset = true, bool addTopOffset = true) {

            var line = ProfileCurve.GetLine();
            if (c != null) {
                line = c;
            }
            // A push vector replaces the line, including a passed c, with a pushed copy of the
            // profile curve. When a datum plane is given, it does the pushing alongside the curve.
            if (pushVector != null) {
                if (datumPlane != null) {
                    line = datumPlane.GetCurvePushedAlongsideCurve(ProfileCurve.GetCurve(), pushVector, offset) as Line;
                } else {
                    line = ProfileCurve.GetCurvePushed(pushVector, offset) as Line;
                }
            }

            // A false addTopBottomOffsets overrides both individual flags.
            if (!addTopBottomOffsets) {
                addTopOffset = false;
                addBottomOffset = false;
            }
         

            // The top offset comes from the standard calculator or, when requested, its
            // last-external-beam variant, and is zeroed when addTopOffset is false.
            var joinsToTopSegment = FindJoinsToTopSegment(topSearch);
            double topOffset = ProfileTopOffsetCalculator.GetTopOffset(frame, joinsToTopSegment);
            if (topBottomOffsetToLastBeamExternal) {
                topOffset = ProfileTopOffsetCalculator.GetTopOffsetoLastBeamExternal(frame, joinsToTopSegment);
            }
            if (!addTopOffset) {
                topOffset = 0;
            }
            // The bottom offset follows the same pattern as the top offset, using the bottom
            // search delegate and the bottom calculator.
            var joinsToBottomSegment = FindJoinsToBottomSegment(bottomSearch);
            double bottomOffset = ProfileBottomOffsetCalculator.GetBottomOffset(frame, joinsToBottomSegment);
            if (topBottomOffsetToLastBeamExternal) {
                bottomOffset = ProfileBottomOffsetCalculator.GetBottomOffsetToLastBeamExternal(frame, joinsToBottomSegment);
            }
            if (!addBottomOffset) {
                bottomOffset = 0;
            }

            // Extension to the joined segments runs only for a pushed line or when
            // findIntersections is set; otherwise the line keeps its own end points.
            if (pushVector != null || findIntersections) {
                line = LengthenCurveToProfileIntersections(joinsToTopSegment, joinsToBottomSegment, line);
            }

            // With pushDownDirZ the ends move along global Z whatever the line's slope. For
            // example, ends (0,0,0) and (0,0,10) with bottomOffset 1 and topOffset 2 become
            // (0,0,1) and (0,0,8).
            XYZ vector = line.GetVectorOfCurve();
            if (pushDownDirZ) {
                vector = XYZ.BasisZ;
            }

            var res = NewLineBound(line.GetEndPoint(0) + vector * bottomOffset, line.GetEndPoint(1) + vector.Negate() * topOffset);
            return res;

        }

        /// <summary>
        /// Takes already resolved segments and always extends to them. The offsets are then passed
        /// negated to LengthenLine, a step skipped when both offsets are zero.
        /// </summary>
        public Line GetInsertLine(Line line, TotalFrame frame, ProfileSegment joinsToTopSegment, ProfileSegment joinsToBottomSegment) {
            double topOffset = ProfileTopOffsetCalculator.GetTopOffset(frame, joinsToTopSegment);
            double bottomOffset = ProfileBottomOffsetCalculator.GetBottomOffset(frame, joinsToBottomSegment);
            line = LengthenCurveToProfileIntersections(joinsToTopSegment, joinsToBottomSegment, line);
            if (!DoubleUtilities.IsZero(topOffset) || !DoubleUtilities.IsZero(bottomOffset)) {
                line = line.LengthenLine(-bottomOffset, -topOffset);
            }
            return line;
        }

        /// <summary>
        /// продлить кривую до профиля до которого надо соединиться с помощью соединения (ABBA)
        /// </summary>
        private static Line LengthenCurveToProfileIntersections(ProfileSegment joinsToTopSegment, ProfileSegment joinsToBottomSegment, Line curve) {
            // With both joins, an unbounded line through the start point along the line's
            // direction is intersected with both target curves. The first hit of each becomes the
            // new ends. If either hit is missing or a step throws, the input line is returned
            // unchanged.
            if (joinsToTopSegment != null && joinsToBottomSegment != null) {
                try {
                    Curve targetTopCurve = joinsToTopSegment.ProfileCurve.GetCurve();
                    Curve targetBottomCurve = joinsToBottomSegment.ProfileCurve.GetCurve();
                    Line toIntertsectCurve = NewLineUnbound(curve.GetEndPoint(0), curve.GetVectorOfCurve());
                    // Unbounding the targets lets the intersection lie beyond their drawn ends.
                    targetTopCurve.MakeUnbound();
                    targetBottomCurve.MakeUnbound();
                    var topIntesections = GetIntersectPoints(toIntertsectCurve, targetTopCurve);
                    var bottomIntesections = GetIntersectPoints(toIntertsectCurve, targetBottomCurve);

                    var topIntersection = topIntesections.FirstOrDefault();
                    var bottomIntersection = bottomIntesections.FirstOrDefault();

                    if (bottomIntersection != null && topIntersection != null) {
                        curve = NewLineBound(bottomIntersection, topIntersection);
                    }
                } catch { }

            } else if (joinsToTopSegment != null) {
                try {

                    Curve targetTopCurve = joinsToTopSegment.ProfileCurve.GetCurve();
                    Line toIntertsectCurve = NewLineUnbound(curve.GetEndPoint(0), curve.GetVectorOfCurve());
                    targetTopCurve.MakeUnbound();
                    var topIntesections = GetIntersectPoints(toIntertsectCurve, targetTopCurve);

                    var topIntersection = topIntesections.FirstOrDefault();

                    if (topIntersection != null) {
                        curve = NewLineBound(curve.GetEndPoint(0), topIntersection);
                    }
                } catch { }
            } else if (joinsToBottomSegment != null) {
                try {
                    Curve targetBottomCurve = joinsToBottomSegment.ProfileCurve.GetCurve();
                    Line toIntertsectCurve = NewLineUnbound(curve.GetEndPoint(0), curve.GetVectorOfCurve());
                    targetBottomCurve.MakeUnbound();
                    var bottomIntesections = GetIntersectPoints(toIntertsectCurve, targetBottomCurve);
                    var bottomIntersection = bottomIntesections.FirstOrDefault();

                    if (bottomIntersection != null) {
                        curve = NewLineBound(bottomIntersection, curve.GetEndPoint(1));
                    }
                } catch { }
            }

            return curve;
        }

        /// <summary>
        /// Passes externalBeams as topBottomOffsetToLastBeamExternal, so the offsets come from the
        /// last-external-beam calculators.
        /// </summary>
        public Line GetInsertCurveBetweenTopBottomExternal(FrameDatumPlane datumnPlane, Document doc, TotalFrame totalWallFrame, Func<string, ProfileSegment> topSearch, Func<string, ProfileSegment> bottomSearch, XYZ pushVector = null, double offset = 0, bool findIntersections = false, Line c = null, bool externalBeams = true) => GetInsertCurve(datumnPlane, doc, totalWallFrame, topSearch, bottomSearch, pushVector, offset, c, findIntersections, externalBeams);

        /// <summary>
        /// Returns null when the delegate is null, BottomUID is blank, or the delegate throws.
        /// </summary>
        public ProfileSegment FindJoinsToBottomSegment(Func<string, ProfileSegment> bottomSearch) {
            ProfileSegment joinsToBottomSegment = null;
            try {
                if (bottomSearch != null && !string.IsNullOrWhiteSpace(BottomUID)) {
                    joinsToBottomSegment = bottomSearch(BottomUID);
                }

            } catch { }
            return joinsToBottomSegment;
        }

        /// <summary>
        /// Returns null when the delegate is null, TopUID is blank, or the delegate throws.
        /// </summary>
        public ProfileSegment FindJoinsToTopSegment(Func<string, ProfileSegment> topSearch) {
            ProfileSegment joinsToTopSegment = null;
            try {

                if (topSearch != null && !string.IsNullOrWhiteSpace(TopUID)) {
                    joinsToTopSegment = topSearch(TopUID);
                }
            } catch { }
            return joinsToTopSegment;

        }

        /// <summary>
        /// Returns a box whose four corners are all XYZ.Zero when ProfileCurve is null or any step
        /// throws. Otherwise each corner is shifted half the width along direction and 10 along a
        /// side normal. The start and end are pushed apart: by Z values for a wall host, or along
        /// the segment for other hosts.
        /// </summary>
        public OrientedXYZBox GetOpeningBox(Document doc, XYZ direction, double width, XYZ boxFacingDirection, FramingHost frameHost) {
            OrientedXYZBox ret = new OrientedXYZBox(XYZ.Zero, XYZ.Zero, XYZ.Zero, XYZ.Zero, boxFacingDirection, direction, false);
            try {
                if (ProfileCurve != null) {
                    var dir = direction;
                    var start = ProfileCurve.GetStartPoint();
                    var end = ProfileCurve.GetEndPoint();
                    if (frameHost.ParentHost is Autodesk.Revit.DB.Wall) {
                        // n is horizontal and perpendicular to the opening direction; start1/end1
                        // and start2/end2 take opposite signs of it, forming the two diagonals.
                        var n = dir.CrossProduct(XYZ.BasisZ);
                        var start1 = MideLia.Geometry.PointUtils.GetXYZWithZ(start, 1500)
                            .Add(dir * -width / 2)
                            .Add(n * 10);
                        var end1 = MideLia.Geometry.PointUtils.GetXYZWithZ(end, -1500)
                            .Add(dir * width / 2)
                            .Add(n.Negate() * 10);
                        var start2 = MideLia.Geometry.PointUtils.GetXYZWithZ(start, 1500)
                            .Add(dir * -width / 2)
                            .Add(n.Negate() * 10);
                        var end2 = MideLia.Geometry.PointUtils.GetXYZWithZ(end, -1500)
                            .Add(dir * width / 2)
                            .Add(n * 10);
                        ret = new OrientedXYZBox(start1, end1, start2, end2, boxFacingDirection, direction, false);
                    } else {
                        // For non-wall hosts the side normal is taken against the host's normal,
                        // and the ends are extended along the start-to-end vector instead of by Z.
                        var m = dir.CrossProduct(MideLia.ElementUtils.HostObjectUtilities.GetHostObjectNormal(frameHost.ParentHost));
                        var vRoof = start.GetVector(end);
                        var start1 = start.Add(vRoof * 1500)
                            .Add(dir * -width / 2)
                            .Add(m * 10);
                        var end1 = end.Add(vRoof * -1500)
                            .Add(dir * width / 2)
                            .Add(m.Negate() * 10);
                        var start2 = start.Add(vRoof * 1500)
                            .Add(dir * -width / 2)
                            .Add(m.Negate() * 10);
                        var end2 = end.Add(vRoof * -1500)
                            .Add(dir * width / 2)
                            .Add(m * 10);
                        ret = new OrientedXYZBox(start1, end1, start2, end2, boxFacingDirection, direction, false);
                    }
                }
            } catch { }
            return ret;
        }


        /// <summary>
        /// Uses this segment's own Side and ignores any exception.
        /// </summary>
        public void SetSideParameterToBeam(Element beam) {
            try {
                SetSideParameterToBeam(beam, Side);
            } catch { }
        }

        /// <summary>
        /// Left sets LEFT_SIDE true and RIGHT_SIDE false, Right does the reverse, and any other
        /// side clears both. A null beam is left untouched.
        /// </summary>
        public static void SetSideParameterToBeam(Element beam, FrameSide side) {
            try {
                if (beam != null) {
                    if (side == FrameSide.Left) {
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.LEFT_SIDE, true);
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.RIGHT_SIDE, false);
                    } else if (side == FrameSide.Right) {
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.LEFT_SIDE, false);
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.RIGHT_SIDE, true);
                    } else {
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.LEFT_SIDE, false);
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.RIGHT_SIDE, false);
                    }
                }
            } catch { }
        }


        /// <summary>
        /// Static predicate that can be passed as a delegate; x itself must not be null.
        /// </summary>
        public static bool HasFramingBeams(VerticalFrameSegment x)
            => x.ProfileCurve != null && x.ProfileCurve.HasFramingBeams();

        /// <summary>
        /// Returns an empty list when there is no ProfileCurve, otherwise the curve's beams with
        /// the flag true.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc) => ProfileCurve != null ? ProfileCurve.GetAllBeams(doc, true) : new List<FamilyInstance>();
        
        public void RemoveAllBeams(Document doc) {            
            ProfileCurve?.RemoveAllBeams(doc);
        }

        /// <summary>
        /// Returns null when there are no beams, the lookup throws, or the first beam is not a
        /// FamilyInstance.
        /// </summary>
        public FamilyInstance GetFirstFramingBeam(Document doc) {
            if (ProfileCurve != null && ProfileCurve.HasFramingBeams()) {
                try {
                    return ProfileCurve.FramingBeamsMngr.FramingBeams[0].GetBeam(doc) as FamilyInstance;
                }
                catch {
                }
            }
            return null;
        }
        /// <summary>
        /// Shortens length by half the last connectable flange at each end whose joined segment has
        /// beams. For example, 3000 with top flange 40 and bottom flange 60 gives 2950. If the
        /// bottom step throws, the top reduction has already been applied.
        /// </summary>
        public double GetCutLength(double length, TotalFrame frame, Document doc) {
            try {
                var topSegment = frame.SearchTopProfileSegment(TopUID);
                if (topSegment?.ProfileCurve != null && topSegment.ProfileCurve.HasFramingBeams()) {
                    length -= PlateFrameExtensionUtils.GetLastConnectableElementFlangeTopPlate(frame, doc, true) / 2;
                }
                var bottomSegment =frame.SearchBottomProfileSegment(BottomUID);
                if (bottomSegment?.ProfileCurve != null && bottomSegment.ProfileCurve.HasFramingBeams()) {
                    length -= BottomProfileInsertLineCalculator.GetLastConnectableElementFlange(frame, doc, true) / 2;
                }
            }
            catch { }
            return length;
        }
    }
    /// <summary>
    /// The parameterless constructor leaves the segment list null, which is why the methods below
    /// check it.
    /// </summary>
    public class VerticalFrameSegmentGroup {

        private FrameSide _side;
        private int _number;
        private double _DG;
        private List<VerticalFrameSegment> _segments;

        public VerticalFrameSegmentGroup() { }

        public VerticalFrameSegmentGroup(FrameSide side, int number = 0) {

            _side = side;
            _number = number;

            _segments = new List<VerticalFrameSegment>();
        }

        public FrameSide Side {
            get { return _side; }
            set { _side = value; }
        }

        public int Number {
            get { return _number; }
            set { _number = value; }
        }

        public List<VerticalFrameSegment> Segments {
            get { return _segments; }
            set { _segments = value; }
        }

        public double DG {
            get { return _DG; }
            set { _DG = value; }
        }

        /// <summary>
        /// Collects beams from every non-null segment; an exception returns only what was gathered
        /// so far.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc) {
            var ret = new List<FamilyInstance>();
            try {
                if(Segments!=null) {
                    foreach(var item in Segments) {
                        if(item!=null) {
                            ret.AddRange(item.GetAllBeams(doc));
                        }
                    }
                }
            } catch {}
            return ret;
        }

        /// <summary>
        /// Forwards RefreshB to each segment's profile curve, skipping nulls; an exception stops
        /// the remaining segments.
        /// </summary>
        public void RefreshB(Document doc) {
            try {
                if (Segments == null) {
                    return;
                }
                foreach (var item in Segments) {
                    item?.ProfileCurve?.RefreshB(doc);
                }
            } catch { }
        }
    }
}
