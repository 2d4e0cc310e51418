using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening
{
    /// <summary>
    /// Openings cut out of a side of the frame (they reach a frame end): the frame end they cut
    /// away gets no members of its own, the opening's kings and trimmers stand there instead.
    /// </summary>
    public static class SideCutOutOpeningManager
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// Openings cut out of a top or bottom corner of the frame count as side cut-out openings
        /// too.
        /// </summary>
        public const bool IncludeTopBottomSideCutOpenings = true;

        /// <summary>
        /// Clears the frame ends of the manager's frame that its host's side cut-out openings cut
        /// away.
        /// </summary>
        public static void NulifySidesIfHasSideCutOutOpening(WallFramingManager frameManager)
        {
            NulifySidesIfHasSideCutOutOpening(frameManager.FrameHostOpenings, frameManager.Frame);
        }

        /// <summary>
        /// Each frame end (a custom join end) lying within the width of a side cut-out opening gets
        /// its beam count set to zero.
        /// </summary>
        public static void NulifySidesIfHasSideCutOutOpening(List<FrameOpening> openings, TotalFrame frame)
        {
            if (openings == null || frame?.SideSegments == null)
            {
                return;
            }
            var fv = frame.CommonWallFrameInfo.FrameV;
            XYZ leftToRight = fv.LeftToRight.Normalize();
            foreach (var opening in openings.Where(x => x?.OpeningInfo != null
                                                        && x.OpeningInfo.HasProfileAndIsSideCutOutOpening(IncludeTopBottomSideCutOpenings)))
            {
                Curve left = opening.OpeningInfo.GetLeftLine(fv);
                Curve right = opening.OpeningInfo.GetRightLine(fv);
                if (left == null || right == null)
                {
                    continue;
                }
                double from = left.GetEndPoint(0).DotProduct(leftToRight);
                double to = right.GetEndPoint(0).DotProduct(leftToRight);
                if (from > to)
                {
                    (from, to) = (to, from);
                }
                foreach (var side in frame.SideSegments.Where(x => x != null && x.IsCustomJoin()))
                {
                    Curve sideCurve = side.ProfileCurve?.GetCurve();
                    if (sideCurve == null)
                    {
                        continue;
                    }
                    double place = sideCurve.Evaluate(0.5, true).DotProduct(leftToRight);
                    if (place >= from - Tolerance && place <= to + Tolerance)
                    {
                        side.ConnectionConfig?.CustomConnection?.NullifyBeamCount();
                    }
                }
            }
        }
    }
}
