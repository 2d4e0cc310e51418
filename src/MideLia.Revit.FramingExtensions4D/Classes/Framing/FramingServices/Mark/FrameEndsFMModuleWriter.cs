using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Frame;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark
{
    /// <summary>
    /// The frame modules (FM) of the frame ends: an end's join block reaches from the end line
    /// inward by its side stud offsets; its members and the noggings inside it are its module.
    /// </summary>
    public static class FrameEndsFMModuleWriter
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// True when every nogging of the manager lies inside the block of the frame's left or
        /// right end, so it is marked with that end's module instead of as noggings of its own.
        /// </summary>
        public static bool NoggingManagerShouldBeInModuleWithFrameSide(NoggingsManager nm, TotalFrame frame)
        {
            return GetEnds(frame).Any(end => IsInModuleWithEnd(nm, end, frame));
        }

        /// <summary>
        /// Marks the members of each frame end, with the noggings inside its block, as the end's
        /// module: the module type of its custom join (none for another join) and the frame end's
        /// mark with the wall mark.
        /// </summary>
        public static void SetFmModule(TotalFrame frame, Document doc, string wallMark)
        {
            foreach (EndFrameSegment end in GetEnds(frame))
            {
                List<FamilyInstance> beams = end.GetAllBeams(doc);
                beams.AddRange(frame.GetNoggingManagers(true, true, true)
                    .Where(nm => IsInModuleWithEnd(nm, end, frame)).SelectMany(nm => nm.GetAllBeams(doc)));
                new CustomJoinFmModuleManager(end.IsCustomJoin() ? end.ConnectionConfig?.CustomConnection : null)
                    .SetFmModuleParameters(beams, FmModuleWriter.GetFrameEndSegmentFmModuleMark(end, wallMark));
            }
        }

        private static IEnumerable<EndFrameSegment> GetEnds(TotalFrame frame)
        {
            return new[] { frame.GetLeftEndFrameSegment(), frame.GetRightEndFrameSegment() }.Where(end => end?.ProfileCurve != null);
        }

        /// <summary>
        /// Every nogging of the manager lies inside the end's block.
        /// </summary>
        private static bool IsInModuleWithEnd(NoggingsManager nm, EndFrameSegment end, TotalFrame frame)
        {
            var segments = nm?.GetAllSegments().Where(x => x?.ProfileCurve != null).ToList();
            XYZ leftToRight = frame.CommonWallFrameInfo.FrameV.LeftToRight;
            return segments != null && segments.Any()
                   && segments.All(s => IsInsideEndBlock(end, leftToRight, s.ProfileCurve.GetStartPoint())
                                        && IsInsideEndBlock(end, leftToRight, s.ProfileCurve.GetEndPoint()));
        }

        /// <summary>
        /// The point lies between the end line and the end's side stud offsets measured inward
        /// (to the right of a left end, to the left of a right end).
        /// </summary>
        private static bool IsInsideEndBlock(EndFrameSegment end, XYZ leftToRight, XYZ point)
        {
            XYZ inward = end.Side == FrameSide.Right ? leftToRight.Negate() : leftToRight;
            double depth = (point - end.ProfileCurve.GetStartPoint()).DotProduct(inward);
            double width = end.GetSideStudOffset() + end.GetSideStudOffsetSecond();
            return depth >= -Tolerance && depth <= width + Tolerance;
        }
    }
}
