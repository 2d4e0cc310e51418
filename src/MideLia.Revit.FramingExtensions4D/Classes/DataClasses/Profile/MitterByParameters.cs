using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    /// <summary>
    /// Angle tests for mitering plate ends at the joints of a profile.
    /// </summary>
    public static class MitterByParameters
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// True when the pitch is a right angle turned to the given side: up (sine +1) when
        /// upward is true, down (sine -1) otherwise. Tells which of two meeting segments stands
        /// upright over the other.
        /// </summary>
        public static bool IsAngle90(this double pitch, bool upward)
        {
            double sine = Math.Sin(pitch);
            return upward ? Math.Abs(sine - 1) < Tolerance : Math.Abs(sine + 1) < Tolerance;
        }

        /// <summary>
        /// True for an angle of 45 degrees or its odd multiples (135, 225, 315, either sign).
        /// </summary>
        public static bool IsAngle45Derivative(this double angle)
        {
            double quarters = Math.Abs(angle) / (Math.PI / 4);
            double nearest = Math.Round(quarters);
            return Math.Abs(quarters - nearest) < Tolerance && ((long)nearest) % 2 == 1;
        }

        /// <summary>
        /// The cut angle at the start of a plate segment that butts against another plate
        /// segment (the intersecting one), measured in the frame plane.
        /// </summary>
        public static double GetStartSlopeNewWay(bool rotateBySlope, TotalFrame frame, ProfileSegment segment,
            ProfileSegment intersecting, XYZ bottomToTop)
        {
            return BlockingUpdater.GetStartSlopeNewWay(segment.ProfileCurve.GetVector(), intersecting.ProfileCurve.GetVector(),
                GetFrameNormal(frame, bottomToTop), rotateBySlope, true);
        }

        /// <summary>
        /// The cut angle at the end of a plate segment that butts against another plate segment,
        /// measured in the frame plane.
        /// </summary>
        public static double GetEndSlopeNewWay(bool rotateBySlope, TotalFrame frame, ProfileSegment segment,
            ProfileSegment intersecting, XYZ bottomToTop)
        {
            return BlockingUpdater.GetEndSlopeNewWay(segment.ProfileCurve.GetVector(), intersecting.ProfileCurve.GetVector(),
                rotateBySlope, GetFrameNormal(frame, bottomToTop), true);
        }

        /// <summary>
        /// Fills the end cut angles (SlopeP0/SlopeP1) and the outer end flanges of a chain of
        /// plate segments: the segments of one side followed by the sibling side's segments
        /// (stored from the far end inwards, so taken in reverse). At each joint the two ends are
        /// mitred (half the cut angle each) when mitres apply to the wall, cut to the full angle
        /// each when mitres are off but applied on both segment ends, else cut square. The chain's
        /// outer ends get the given flange offset plus the side offset read for them, and are cut
        /// square when corner ridges stand there. Bottom chains (isStart) turn their angles the
        /// other way than top chains.
        /// </summary>
        public static void FillMiterByParameterValues<T, TSibling>(this XYZ topToBottomVector, bool isTop, double offset,
            Func<bool, ProfileSegment, double> getSideOffset, TotalFrame frame, bool useWallRotation,
            List<T> segments, List<TSibling> siblingSegments, bool isStart, bool mitterModelAppyToWall,
            bool mittersAppyOnTwoSegmentsEnd)
            where T : ProfileSegment where TSibling : ProfileSegment
        {
            var chain = new List<ProfileSegment>();
            if (segments != null)
            {
                chain.AddRange(segments.Where(x => x?.ProfileCurve != null));
            }
            if (siblingSegments != null)
            {
                chain.AddRange(siblingSegments.Where(x => x?.ProfileCurve != null).Reverse());
            }
            if (chain.Count == 0)
            {
                return;
            }

            XYZ normal = GetFrameNormal(frame, topToBottomVector);
            double sign = isStart ? -1 : 1;
            for (int i = 0; i < chain.Count - 1; i++)
            {
                ProfileSegment current = chain[i];
                ProfileSegment next = chain[i + 1];
                XYZ currentDirection = current.ProfileCurve.GetVector();
                XYZ nextDirection = next.ProfileCurve.GetVector();
                double endSlope = 0;
                double startSlope = 0;
                if (!currentDirection.IsAlmostEqualTo(nextDirection))
                {
                    endSlope = BlockingUpdater.GetEndSlopeNewWay(currentDirection, nextDirection, useWallRotation, normal, true);
                    startSlope = BlockingUpdater.GetStartSlopeNewWay(nextDirection, currentDirection, normal, useWallRotation, true);
                }
                if (mitterModelAppyToWall)
                {
                    current.SlopeP1 = sign * endSlope / 2;
                    next.SlopeP0 = sign * startSlope / 2;
                }
                else if (mittersAppyOnTwoSegmentsEnd)
                {
                    current.SlopeP1 = sign * endSlope;
                    next.SlopeP0 = sign * startSlope;
                }
                else
                {
                    current.SlopeP1 = 0;
                    next.SlopeP0 = 0;
                }
            }

            ProfileSegment first = chain[0];
            ProfileSegment last = chain[chain.Count - 1];
            first.StartFlange = offset + (getSideOffset?.Invoke(true, first) ?? 0);
            last.EndFlange = offset + (getSideOffset?.Invoke(false, last) ?? 0);
            if (isTop)
            {
                first.SlopeP0 = 0;
                last.SlopeP1 = 0;
            }
        }

        /// <summary>
        /// The normal of the frame plane: across its left-to-right and bottom-to-top directions.
        /// </summary>
        private static XYZ GetFrameNormal(TotalFrame frame, XYZ bottomToTop)
        {
            XYZ leftToRight = frame?.CommonWallFrameInfo?.FrameV?.LeftToRight;
            if (leftToRight == null || bottomToTop == null)
            {
                return frame?.CommonWallFrameInfo?.FrameV?.Normal ?? XYZ.BasisZ;
            }
            XYZ normal = leftToRight.CrossProduct(bottomToTop);
            return normal.IsZeroLength() ? frame.CommonWallFrameInfo.FrameV.Normal : normal.Normalize();
        }
    }
}
