/*
 * Finds where a trimmer stud's top or bottom end meets the wall's plates and reports it in a
 * TrimmerConnectionWithTopBottomPlate. The report holds the point, the plate segment uid, the
 * member met, and the flange of the last connectable plate element. Each check first looks for a
 * point on the frame's top or bottom profile through ConnectsToTopBottomProfileHelper and shifts
 * it by that profile's offset. If the profile gives no point, the check falls back to the
 * intersection provider. The bottom check first asks the overlay manager's intersector for an
 * element of another opening. The caller's default-connect flag makes any found point acceptable,
 * even one on the other side of the stud end.
 */
using System.Collections.Generic;
using System.Linq;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.ProfileOffset;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using MideLia.Revit.FramingExtensions4D.Classes.Intersect;
using MideLia.Revit.FramingExtensions4D.Classes.Services.Search;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters
{
    /// <summary>
    /// Result of one trimmer end check. ConnectsToTopBottomPlate starts at the caller's default
    /// flag. Flange stays zero unless the frame has at least one plate on that side.
    /// </summary>
    public class TrimmerConnectionWithTopBottomPlate
    {
        public bool ConnectsToTopBottomPlate;
        public Element ConnectsTo;
        public XYZ ConnectionPoint;
        public string TopBottomPlateSegmentUid;
        public double Flange;
        public bool ConnectsToOtherOpeningAboveOpeningElement;
    }
    public class TrimmerConnectionAnalyzer
    {
        public TrimmerConnectionWithTopBottomPlate CheckConnetionWithTopPlates(TotalFrame frame, VerticalFrameSegment segment, Document doc,
            SharedSegmentAndHeader openingHeader, IProfileIntersectionProvider intersectManager,
            XYZ start, XYZ end, bool isTrimmerByDefaultConnectingToTopFrame)
        {
            // Because the result starts from the default flag, it can report a connection while
            // ConnectionPoint is still null if nothing is found.
            var result = new TrimmerConnectionWithTopBottomPlate { ConnectsToTopBottomPlate = isTrimmerByDefaultConnectingToTopFrame, };
            var wallSide = frame.CommonWallFrameInfo.FrameV.BottomToTop;

            if (isTrimmerByDefaultConnectingToTopFrame)
            {
                if (PlateFrameExtensionUtils.GetTopPlateCount(frame) > 0)
                {
                    result.Flange = PlateFrameExtensionUtils.GetLastConnectableElementFlangeTopPlate(frame, doc);
                }
            }
            
            // The top profile is searched at the trimmer's end point. pnt returns the point met on
            // that profile, or null.
            var topBottomPlateSegmentUid = ConnectsToTopBottomProfileHelper.GetFromFrame(frame)
                .GetConnectedTopSegmentUid(end, out var pnt);
            result.TopBottomPlateSegmentUid = topBottomPlateSegmentUid;

            if (pnt != null)
            {
                var topSegment = frame.SearchTopProfileSegment(topBottomPlateSegmentUid);
                
                try
                {
                    var offsetValue = ProfileTopOffsetCalculator.GetTopOffset(frame, topSegment);
                    // The top offset moves the point against bottom-to-top. If the offset cannot
                    // be computed, the unshifted point is kept.
                    pnt += wallSide.Negate() * offsetValue;
                }
                catch
                {
                }

                // The point is accepted when the vector from it to end points along bottom-to-top
                // or is zero. Example: with bottom-to-top (0,0,1), pnt at z=9 and end at z=10 give
                // (0,0,1), so it is accepted. The single | still evaluates both sides, and the
                // default flag accepts any point.
                if (VectorUtils.GetVector(pnt, end).IsVectorPointingToSideOrZero(
                        frame.CommonWallFrameInfo.FrameV.BottomToTop) |
                    isTrimmerByDefaultConnectingToTopFrame)
                {
                    result.ConnectionPoint = pnt;
                    result.ConnectsToTopBottomPlate = true;
                    if (PlateFrameExtensionUtils.GetTopPlateCount(frame) > 0)
                    {
                        result.Flange = PlateFrameExtensionUtils.GetLastConnectableElementFlangeTopPlate(frame, doc);
                    }
                }

                // ConnectsTo is set to the nearest beam of the top segment even when the point was
                // not accepted above.
                result.ConnectsTo = GetConnectsToElement(doc, topSegment, pnt);
            }
            else
            {
                // With no profile hit, the provider is asked for an intersection from start along
                // bottom-to-top. Only its second output is used here, and no plate member is
                // recorded.
                intersectManager.ProvideIntersection(doc, start, wallSide, out _,
                    out var testPoint1);
                if (testPoint1 != null && (VectorUtils.GetVector(testPoint1, end).IsVectorPointingToSideOrZero(
                    frame.CommonWallFrameInfo.FrameV.BottomToTop) | isTrimmerByDefaultConnectingToTopFrame))
                {
                    result.ConnectionPoint = testPoint1;
                    result.ConnectsToTopBottomPlate = true;
                    result.ConnectsTo = null;
                    if (PlateFrameExtensionUtils.GetTopPlateCount(frame) > 0)
                    {
                        result.Flange = PlateFrameExtensionUtils.GetLastConnectableElementFlangeTopPlate(frame, doc);
                    }
                }
            }

            return result;
        }

        public TrimmerConnectionWithTopBottomPlate CheckConnectionWithBottomPlates(TotalFrame frame,
            VerticalFrameSegment segment, Document doc, SharedSegmentAndHeader openingHeader,
            IProfileIntersectionProvider intersectManager, XYZ start, bool isTrimmerByDefaultConnectingToBottomFrame, string openingUid)
        {
            
            // Same default handling as the top check, but the flange comes from the bottom profile
            // calculator.
            var result = new TrimmerConnectionWithTopBottomPlate { ConnectsToTopBottomPlate = isTrimmerByDefaultConnectingToBottomFrame, };
            var wallSide = frame.CommonWallFrameInfo.FrameV.BottomToTop;
            if (isTrimmerByDefaultConnectingToBottomFrame)
            {
                if (PlateFrameExtensionUtils.GetBottomPlateCount(frame) > 0)
                {
                    result.Flange = BottomProfileInsertLineCalculator.GetLastConnectableElementFlange(frame, doc);
                }
            }

            // The intersector looks down from start (against bottom-to-top) for an element, given
            // this opening's uid and the trimmer stud type. A hit takes priority over the bottom
            // plates. Flange then keeps only the value from the default-flag branch.
            var pnt = OpeningUpdater.OverlayManagerSingelton.Intersector.IntersectWithElement(start, wallSide.Negate(),
                frame.CommonWallFrameInfo.FrameV.Normal, openingUid, Mark.StudType.TrimmerStud);
            if (pnt != null)
            {
                result.ConnectionPoint = pnt.Point;
                result.ConnectsToTopBottomPlate = true;
                result.ConnectsTo = pnt.Element;
                result.ConnectsToOtherOpeningAboveOpeningElement = true;
            }
            else
            {
                var connectsToTopBottomProfileHelper = ConnectsToTopBottomProfileHelper.GetFromFrame(frame);

                XYZ testPoint1;
                var topBottomPlateSegmentUid = connectsToTopBottomProfileHelper.GetConnectedBottomSegmentUid(start, out testPoint1);
                if (testPoint1 == null)
                {
                    // A first miss is retried once with the helper's tolerance set to 1.0, so a
                    // bottom segment slightly away from start can still be found.
                    connectsToTopBottomProfileHelper.SetTolerance(1.0);
                    topBottomPlateSegmentUid = connectsToTopBottomProfileHelper.GetConnectedBottomSegmentUid(start, out testPoint1);
                }

                result.TopBottomPlateSegmentUid = topBottomPlateSegmentUid;
                // The segment and its offset are looked up even when no point was found, because
                // the provider fallback below also uses the offset.
                var bottomSegment = frame.SearchBottomProfileSegment(result.TopBottomPlateSegmentUid);
                
                var offsetValue =
                    ProfileBottomOffsetCalculator.GetBottomOffset(frame, bottomSegment);
                
                if (testPoint1 != null)
                {
                    // The bottom offset moves the point along bottom-to-top, the opposite of the
                    // top check.
                    var offsettedPoint = testPoint1 + wallSide * offsetValue;
                    // Accepted when the vector from start to the shifted point points along
                    // bottom-to-top or is zero, or when the default flag is set.
                    if (VectorUtils.GetVector(start, offsettedPoint).IsVectorPointingToSideOrZero(
                            frame.CommonWallFrameInfo.FrameV.BottomToTop) | isTrimmerByDefaultConnectingToBottomFrame)
                    {
                        result.ConnectionPoint = offsettedPoint;


                        result.ConnectsToTopBottomPlate = true;
                        if (PlateFrameExtensionUtils.GetBottomPlateCount(frame) > 0)
                        {
                            result.Flange = BottomProfileInsertLineCalculator.GetLastConnectableElementFlange(frame, doc);
                        }
                    }

                    result.ConnectsTo = GetConnectsToElement(doc, bottomSegment, offsettedPoint);
                }
                else
                {
                    // Unlike the top check, this uses the provider's first output, and it is
                    // shifted by the same bottom offset.
                    intersectManager.ProvideIntersection(doc, start, wallSide, out var testPoint2,
                        out _);
                    if (testPoint2 != null &&
                        (VectorUtils.GetVector(start, testPoint2).IsVectorPointingToSideOrZero(
                             frame.CommonWallFrameInfo.FrameV.BottomToTop) |
                         isTrimmerByDefaultConnectingToBottomFrame))
                    {
                        result.ConnectionPoint = testPoint2 + wallSide * offsetValue;
                        result.ConnectsToTopBottomPlate = true;
                        result.ConnectsTo = null;
                        if (PlateFrameExtensionUtils.GetBottomPlateCount(frame) > 0)
                        {
                            result.Flange = BottomProfileInsertLineCalculator.GetLastConnectableElementFlange(frame, doc);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Collects the segment's beams, plus those of its uncut segment when there is one. It
        /// returns the single beam, or the one whose location line lies closest to testPoint.
        /// Example: beams at distances 0.3 and 0.1 return the second. A null segment or no beams
        /// gives null.
        /// </summary>
        public static FamilyInstance GetConnectsToElement(Document doc,
            MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile.ProfileSegment joinsToBottomSegment, XYZ testPoint)
        {
            var beams = joinsToBottomSegment?.GetAllBeams(doc);
            if (joinsToBottomSegment?.UnCutSegment != null)
            {
                // A list is created here so the uncut segment's beams have somewhere to be added
                // when the segment itself has none.
                if (beams == null) beams = new List<FamilyInstance>();
                var beamsMajor = joinsToBottomSegment?.UnCutSegment?.GetAllBeams(doc);
                if (beamsMajor != null && beamsMajor.Any())
                    beams.AddRange(beamsMajor);
            }

            if (beams != null && beams.Any())
            {
                if (beams.Count == 1) return beams.FirstOrDefault();
                return beams.OrderBy(x => x.GetLocationCurveLine().Distance(testPoint)).FirstOrDefault();
            }

            return null;
        }
    }
}
