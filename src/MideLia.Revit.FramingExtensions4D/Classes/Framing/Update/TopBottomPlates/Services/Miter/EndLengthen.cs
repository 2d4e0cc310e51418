/*
 * Builds the end-lengthen planes that miter horizontal plate profile segments against a stepped
 * ridge. EndLengthen pairs a Revit plane with a lengthen type and optional serialized settings.
 * MiterToSteppedRidge walks adjacent segment pairs. At each end that meets a segment of
 * perpendicular pitch, it places a plane through the profile end point, moved toward one ridge
 * side by half the side width of a matching ridge join item. That move, and a signed offset stored
 * under the SteppedRidgeOffsetFromProfileEndPoint key, depend on which ridge sides hold items and
 * on the plate count. Exceptions are swallowed, so any values assigned before a failure stay in
 * place.
 */
using Autodesk.Revit.DB;
using MideLia.Messages;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Utility;
using MideLia.Geometry;
using System.Linq;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter
{
    /// <summary>
    /// Describes where a segment end is cut or extended: a plane plus how that plane was obtained.
    /// </summary>
    public class
        EndLengthen
    {
        public EndLengthenType LengthenType;
        public readonly Plane Plane;
        /// <summary>
        /// Stays null unless a caller assigns it; GetMiterPlane always fills it with the ridge
        /// offset setting.
        /// </summary>
        public AdditionalSerializableSettingsBase Settings { get; set; }

        public EndLengthen(Plane plane, EndLengthenType lengthenType = EndLengthenType.AutoCalculatedFromProfile)
        {
            Plane = plane;
            LengthenType = lengthenType;
        }

        /// <summary>
        /// The plane's normal is the cut direction and its origin is a point on the cut, built
        /// through the Revit Plane factory.
        /// </summary>
        public EndLengthen(XYZ normal, XYZ origin, EndLengthenType lengthenType = EndLengthenType.AutoCalculatedFromProfile)
        {
            Plane = Plane.CreateByNormalAndOrigin(normal, origin);
            LengthenType = lengthenType;
        }

        /// <summary>
        /// Always returns a new instance typed ExternallyLengthenedByOtherElements, whose origin is
        /// origin moved distance times normal; for example origin (0,0,0), normal (1,0,0) and
        /// distance 2 give (2,0,0). A non-unit normal scales the move by its length.
        /// </summary>
        public static EndLengthen CreateOrSetToPoint(EndLengthen endLengthen, XYZ origin, XYZ normal, double distance)
        {
            return new EndLengthen(normal, origin + normal * distance, EndLengthenType.ExternallyLengthenedByOtherElements);
        }
    }
    /// <summary>
    /// Applies the base end-to-end miter, then replaces the ends that touch perpendicular segments
    /// with planes tied to the ridge block's join items.
    /// </summary>
    public class MiterToSteppedRidge : PlatesEndPointMiterBase
    {
        protected readonly RidgeBlock _ridgeBlock;
        protected readonly Document _doc;
        /// <summary>
        /// Only a plate count of 1 lets GetVectorToRidge return a vector toward the lower ridge;
        /// with any other count those cases give a zero vector.
        /// </summary>
        private int _plateCount;
        /// <summary>
        /// Settings key under which each ridge-derived EndLengthen stores its signed offset from
        /// the profile end point.
        /// </summary>
        public static string SteppedRidgeOffsetFromProfileEndPoint = "SteppedRidgeOffsetFromProfileEndPoint";

        public MiterToSteppedRidge(TotalFrame frame, RidgeBlock ridgeBlock, Document doc, int plateCount) : base(frame)
        {
            _ridgeBlock = ridgeBlock;
            _doc = doc;
            _plateCount = plateCount;
        }

        /// <summary>
        /// Fewer than two segments in the sequence means the pair loop never runs, so only the base
        /// miter applies. Any exception ends the whole pass silently, keeping whatever earlier
        /// pairs already received.
        /// </summary>
        public void FillPlanesHorInPerpendicularToRidge<T>(LeftProfileSegmentGroup<T> bottomLeftSegmentGroup,
            RightProfileSegmentGroup<T> bottomRightSegmentGroup, bool rotateBySlope, bool isBottom) where T : ProfileSegment
        {
            try
            {
                var sequence = GetSegmentsInSequence<T>(bottomLeftSegmentGroup, bottomRightSegmentGroup);
                // Runs before the loop, so any lengthens it sets on ends that meet perpendicular
                // segments are overwritten below.
                EndPointToEndPointMiter(sequence, rotateBySlope);

                var baseVector = _frame.CommonWallFrameInfo.FrameV.BottomToTop;
                // Each pair shares one joint: a perpendicular current segment sets the next
                // segment's left (start) end, and a perpendicular next segment sets the current
                // segment's right (end) end.
                for (int i = 0; i < sequence.Count - 1; i++)
                {
                    var currentSegment = sequence[i];
                    var nextSegment = sequence[i + 1];

                    double flange = 0;
                    if (ProfileSegment.CurrentPitchIsPerpendicular(currentSegment.GetRealPitch(rotateBySlope, baseVector)))
                    {
                        // A 90-degree current pitch passes false for the higher-ridge-point flag
                        // to the next segment's start; any other perpendicular pitch passes true.
                        if ((currentSegment.GetRealPitch(rotateBySlope, baseVector)).IsAngle90(isBottom))
                        {
                            nextSegment.LeftLengthen = GetMiterPlane(nextSegment, FrameSide.Left, false, out flange);
                            nextSegment.StartFlange = flange;
                            nextSegment.StartFlangeType = StartFlangeType.External;
                        }
                        else
                        {
                            nextSegment.LeftLengthen = GetMiterPlane(nextSegment, FrameSide.Left, true, out flange);
                            nextSegment.StartFlange = flange;
                            nextSegment.StartFlangeType = StartFlangeType.External;
                        }
                    }

                    if (ProfileSegment.CurrentPitchIsPerpendicular(nextSegment.GetRealPitch(rotateBySlope, baseVector)))
                    {
                        // The flag mapping is inverted compared with the start end: a 90-degree
                        // next pitch passes true for the current segment's end.
                        if ((nextSegment.GetRealPitch(rotateBySlope, baseVector)).IsAngle90(isBottom))
                        {
                            currentSegment.RightLengthen = GetMiterPlane(currentSegment, FrameSide.Right, true, out flange);
                            currentSegment.EndFlange = flange;
                            currentSegment.EndFlangeType = StartFlangeType.External;
                        }
                        else
                        {
                            currentSegment.RightLengthen = GetMiterPlane(currentSegment, FrameSide.Right, false, out flange);
                            currentSegment.EndFlange = flange;
                            currentSegment.EndFlangeType = StartFlangeType.External;
                        }
                    }
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Starts from the segment's start point (Left) or end point (Right) and moves it along the
        /// vector chosen by GetVectorToRidge by half the ridge item side width, after PointUtils
        /// converts that half width using v and the chosen vector. The plane normal is always the
        /// frame's left-to-right vector. If an exception occurs, the origin and offset keep the
        /// values reached before it.
        /// </summary>
        protected EndLengthen GetMiterPlane<T>(T segment, FrameSide miterSide, bool isHorProfileConnectingToVertRidgeOnHigerRidgePoint, out double connectedRidgeElementFlange) where T : ProfileSegment
        {
            connectedRidgeElementFlange = 0;
            double additionalOffsetToRidge = 0;
            var v = _frame.CommonWallFrameInfo.FrameV.LeftToRight;
            XYZ profileEndPointOrigin = GetProfileEndPointOrigin(segment, miterSide);

            try
            {
                bool lowerRidgeHasElements;
                bool higherRidgeHasElements;
                double connectedHorSteppedRidgeElementsSideWidth =
                    GetConnectedSteppedRidgeElementsSideWidth(isHorProfileConnectingToVertRidgeOnHigerRidgePoint,
                    out lowerRidgeHasElements, out higherRidgeHasElements);
                connectedRidgeElementFlange = connectedHorSteppedRidgeElementsSideWidth;

                var vectorToRidge =
                    GetVectorToRidge(segment, miterSide, isHorProfileConnectingToVertRidgeOnHigerRidgePoint,
                    lowerRidgeHasElements, higherRidgeHasElements);

                // A zero vector leaves the origin unchanged, whatever the width.
                profileEndPointOrigin +=
                    vectorToRidge *
                    PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(connectedHorSteppedRidgeElementsSideWidth/2, v, vectorToRidge);

                // Example: a side width of 0.5 gives 0.25, which becomes 0 when no direction was
                // chosen and -0.25 when the vector points to v's side.
                additionalOffsetToRidge = connectedHorSteppedRidgeElementsSideWidth/2;
                if (vectorToRidge.IsZero())
                {
                    additionalOffsetToRidge = 0;
                }

                if (vectorToRidge.IsVectorPointingToSide(v))
                {
                    additionalOffsetToRidge = -additionalOffsetToRidge;
                }
            }
            catch
            {
            }

            // The type stays AutoCalculatedFromProfile even when the origin was moved toward the
            // ridge.
            var endLengthen = new EndLengthen(v, profileEndPointOrigin, EndLengthenType.AutoCalculatedFromProfile);
            endLengthen.Settings = new AdditionalSerializableSettingsBase();
            endLengthen.Settings.SetSerializedSetting(SteppedRidgeOffsetFromProfileEndPoint, additionalOffsetToRidge);
            connectedRidgeElementFlange = 0;

            return endLengthen;
        }

        private XYZ GetProfileEndPointOrigin<T>(T segment, FrameSide miterSide) where T : ProfileSegment
        {
            if (miterSide == FrameSide.Left)
            {
                return segment.ProfileCurve.GetStartPoint();
            }

            return segment.ProfileCurve.GetEndPoint();
        }

        /// <summary>
        /// On the higher ridge point, only a single plate is pulled toward the lower ridge.
        /// Elsewhere, items on the higher side win. Items only on the lower side pull a single
        /// plate toward the lower ridge. Every other case returns zero.
        /// </summary>
        private XYZ GetVectorToRidge<T>(T segment, FrameSide miterSide, bool isHorProfileConnectingToVertRidgeOnHigerRidgePoint,
            bool lowerRidgeHasElements, bool higherRidgeHasElements) where T : ProfileSegment
        {
            if (isHorProfileConnectingToVertRidgeOnHigerRidgePoint)
            {
                if (_plateCount == 1)
                {
                    return GetVectorToLowerRidge<T>(segment, miterSide);
                }
                else
                {
                    return XYZ.Zero;
                }
            }

            if (lowerRidgeHasElements)
            {
                if (higherRidgeHasElements)
                {
                    return GetVectorToHigherRidge<T>(segment, miterSide);
                }
                else
                {
                    if (_plateCount == 1)
                    {
                        return GetVectorToLowerRidge<T>(segment, miterSide);
                    }
                    else
                    {
                        return XYZ.Zero;
                    }
                }
            }

            if (higherRidgeHasElements)
            {
                return GetVectorToHigherRidge<T>(segment, miterSide);
            }

            return XYZ.Zero;
        }

        /// <summary>
        /// From the start end the lower ridge lies along the curve direction, and from the end
        /// point it lies against it; GetVectorToHigherRidge uses the opposite signs.
        /// </summary>
        private static XYZ GetVectorToLowerRidge<T>(T segment, FrameSide miterSide) where T : ProfileSegment
        {
            if (miterSide == FrameSide.Left)
            {
                return segment.ProfileCurve.GetVector();
            }

            return segment.ProfileCurve.GetVector().Negate();
        }

        private static XYZ GetVectorToHigherRidge<T>(T segment, FrameSide miterSide) where T : ProfileSegment
        {

            if (miterSide == FrameSide.Left)
            {
                return segment.ProfileCurve.GetVector().Negate();
            }

            return segment.ProfileCurve.GetVector();
        }

        /// <summary>
        /// Looks only for join items with a positive count and takes the side width from the item
        /// found, measured against the frame's current layer width. It returns 0 and both flags
        /// false when nothing matches or the lookup throws.
        /// </summary>
        private double GetConnectedSteppedRidgeElementsSideWidth(bool isHorProfileConnectingToVertRidgeOnHigerRidgePoint, out bool lowerRidgeHasElements, out bool higherRidgeHasElements)
        {
            double result = 0;
            lowerRidgeHasElements = false;
            higherRidgeHasElements = false;

            try
            {
                CustomJoinItemWithType findedItem;
                if (isHorProfileConnectingToVertRidgeOnHigerRidgePoint)
                {
                    // On the higher ridge point only the higher side is checked, so
                    // lowerRidgeHasElements stays false there.
                    findedItem = _ridgeBlock.Block.Definition.Items.FirstOrDefault(x => x?.JoinItemDefinition?.Count > 0 && x.JoinItemDefinition.Position.IsRidgeHigherSide());
                    higherRidgeHasElements = (findedItem != null);
                }
                else
                {
                    findedItem = _ridgeBlock.Block.Definition.Items.FirstOrDefault(x => x?.JoinItemDefinition?.Count > 0 && x.JoinItemDefinition.Position.IsRidgeHigherSide());
                    higherRidgeHasElements = (findedItem != null);
                    if (findedItem == null)
                    {
                        findedItem = _ridgeBlock.Block.Definition.Items.FirstOrDefault(x => x?.JoinItemDefinition?.Count > 0 && x.JoinItemDefinition.Position.IsRidgeLowerSide());
                        lowerRidgeHasElements = (findedItem != null);
                    }
                    else
                    {
                        // A higher-side item is already chosen for the width, and the lower side
                        // is checked only to set its flag.
                        lowerRidgeHasElements = (_ridgeBlock.Block.Definition.Items.FirstOrDefault(x => x?.JoinItemDefinition?.Count > 0 && x.JoinItemDefinition.Position.IsRidgeLowerSide()) != null);
                    }
                }

                if (findedItem != null)
                {
                    result = findedItem.GetItemSideWidth(_doc, _frame.GetCurrentLayerWidth());
                }
            }
            catch
            {
            }

            return result;
        }
    }
}
