/*
 * Works out, for each frame opening, a left and a right bounding line in the frame's vector space,
 * with the opening offset applied and both lines lengthened. It then hands the list to
 * LeftRightCureAndBoundsJoiner with the nogging info's JoinOpeningsIfDistanceLessThan limit.
 * Openings that are already joined produce one bound spanning their leftmost and rightmost
 * members.
 */
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using System.Collections.Generic;
using System.Linq;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Bottom;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Intersect.Clashes.ToCutClashes;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Intersect.Intersections.ToAddTracker;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Intersect.Joins.CleanerCutBeam;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Intersect.Tracker;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CTJoinsEditor.MinSupportAdjustments;
using MideLia.Revit.FramingExtensions4D.Classes.Utils.Setup;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using Autodesk.Revit.DB;


namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging
{
    public class NoggingsThroughOpenings
    {
        readonly NoggingInfo _noggingInfo;
        TotalFrame _frame;

        public NoggingsThroughOpenings(NoggingInfo noggingInfo)
        {
            _noggingInfo = noggingInfo;
        }

        /// <summary>
        /// The result depends only on the openings passed in, the frame vector and the limit from
        /// the nogging info given to the constructor.
        /// </summary>
        public List<LeftRightCureAndBounds<Line>> GetBounds(List<FrameOpening> fOpenings, FrameVectorBase fv)
        {
            var simpleBounds =
                GetSimpleBounds(fOpenings, fv);

            var joinedBounds = LeftRightCureAndBoundsJoiner<Line>.Join(simpleBounds, fv.LeftToRight, _noggingInfo.Limits.JoinOpeningsIfDistanceLessThan);

            return joinedBounds;
        }

        List<LeftRightCureAndBounds<Line>> GetSimpleBounds(List<FrameOpening> fOpenings, FrameVectorBase fv)
        {
            var bounds = new List<LeftRightCureAndBounds<Line>>();
            // An opening whose bound cannot be worked out is left without one; the openings
            // after it still get theirs.
            foreach (var fOpening in fOpenings)
            {
                try
                {
                    Line leftLine;
                    Line rightLine;

                    // For a joined opening the left line comes from its leftmost member and the
                    // right line from its rightmost member, so the whole group yields a single
                    // bound.
                    if (fOpening.IsJoinedOpening())
                    {

                        var openingLeft =
                            fOpening.JoinedOpening.GetMostLeftOpening();

                        var openingRight =
                            fOpening.JoinedOpening.GetMostRightOpening();
                        
                        leftLine = openingLeft.OpeningInfo.GetLeftCurveWithOpeningOffset(fv, openingLeft, true, true);
                        rightLine = openingRight.OpeningInfo.GetRightCurveWithOpeningOffset(fv, openingRight, true, true);
                    }
                    else
                    {
                        leftLine = fOpening.OpeningInfo.GetLeftCurveWithOpeningOffset(fv, fOpening, true, true);
                        rightLine = fOpening.OpeningInfo.GetRightCurveWithOpeningOffset(fv, fOpening, true, true);
                    }

                    // Each line is extended by 50 at both ends before the bound is built, so the
                    // bound covers more than the opening's own height.
                    leftLine = leftLine.LengthenLine(50, 50);
                    rightLine = rightLine.LengthenLine(50, 50);

                    // The bound records the first end point of each lengthened line as its left
                    // and right positions, together with the frame's left-to-right direction.
                    bounds.Add(new LeftRightCureAndBounds<Line>(
                        leftLine,
                        rightLine,
                        fv.LeftToRight,
                        leftLine.GetEndPoint(0),
                        rightLine.GetEndPoint(0)
                    ));
                }
                catch
                {
                }
            }

            return bounds;
        }


    }
}
