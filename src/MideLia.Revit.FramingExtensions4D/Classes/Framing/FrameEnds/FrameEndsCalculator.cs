using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds
{
    /// <summary>
    /// Calculates the ends (left and right side segments) a frame needs: each runs up the side of
    /// the host's profile, moved into the frame by the end's offset and by half the width of its
    /// first member, with the join type of the wall join at that end and the connection
    /// configuration the frame's configuration gives for it.
    /// </summary>
    public class FrameEndsCalculator
    {
        private const double Tolerance = 1e-9;

        private readonly WallFramingManager _frameManager;

        public FrameEndsCalculator(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        /// <summary>
        /// The left end from the left side of the profile (joined as the core's start), the right
        /// end from its right side (the core's end). A short update keeps the join type, end type
        /// and configuration of the frame's current ends; otherwise they come from the wall joins
        /// and the frame's configuration.
        /// </summary>
        public List<EndFrameSegment> GetFrameHostSideSegments(bool isShortUpdate)
        {
            var result = new List<EndFrameSegment>();
            var model = _frameManager.FrameHostProfileCurveModel;
            if (model == null)
            {
                return result;
            }
            var connection = _frameManager.WallConnectionInfo;
            var left = CreateEnd(model.LeftSideCurves, FrameSide.Left, 0, connection?.CoreStartInfo, isShortUpdate);
            var right = CreateEnd(model.RightSideCurves, FrameSide.Right, 1, connection?.CoreEndInfo, isShortUpdate);
            if (left != null)
            {
                result.Add(left);
            }
            if (right != null)
            {
                result.Add(right);
            }
            return result;
        }

        /// <summary>
        /// Half the width, along the frame, of the first member of the frame's end on the side (0
        /// when the frame has no such end or its member is not known).
        /// </summary>
        public double GetSideFamilySymbolOffset(FrameSide side)
        {
            var end = _frameManager.Frame.SideSegments?.FirstOrDefault(x => x != null && x.Side == side);
            return end == null ? 0 : GetMemberWidth(end) / 2;
        }

        private EndFrameSegment CreateEnd(List<Curve> sideCurves, FrameSide side, int number, WallJoinInfo joinInfo, bool isShortUpdate)
        {
            if (sideCurves == null || sideCurves.Count == 0)
            {
                return null;
            }
            TotalFrame frame = _frameManager.Frame;
            XYZ leftToRight = _frameManager.DatumPlane.LeftToRight.Normalize();
            XYZ up = _frameManager.DatumPlane.BottomToTop.Normalize();
            var points = sideCurves.SelectMany(x => new[] { x.GetEndPoint(0), x.GetEndPoint(1) }).ToList();
            double place = side == FrameSide.Left ? points.Min(x => x.DotProduct(leftToRight)) : points.Max(x => x.DotProduct(leftToRight));
            XYZ bottom = points.OrderBy(x => x.DotProduct(up)).First();
            XYZ top = points.OrderBy(x => x.DotProduct(up)).Last();
            bottom += leftToRight * (place - bottom.DotProduct(leftToRight));
            top += leftToRight * (place - top.DotProduct(leftToRight));
            if (bottom.DistanceTo(top) < Tolerance)
            {
                return null;
            }

            var current = frame.SideSegments?.FirstOrDefault(x => x != null && x.Side == side);
            EndFrameSegment end;
            if (isShortUpdate && current != null)
            {
                end = new EndFrameSegment(Line.CreateBound(bottom, top), number, side, null, current.EndType, current.JoinType, current.VJoinData)
                {
                    ConnectionConfig = current.ConnectionConfig,
                    AngleBetweenConnectingWalls = current.AngleBetweenConnectingWalls
                };
            }
            else
            {
                var defaults = frame.GetDefaultFrameInfo().DefaultWallFrame;
                WallJoinType joinType = joinInfo != null && joinInfo.IsJoined ? joinInfo._wall0JoinType : WallJoinType.F;
                end = new EndFrameSegment(Line.CreateBound(bottom, top), number, side, null, defaults.GetFrameEndType(joinType), joinType)
                {
                    AngleBetweenConnectingWalls = joinInfo != null && joinInfo.IsJoined ? joinInfo.GetAngle() : Math.PI
                };
                end.InitConnectionConfig(defaults);
            }

            FamilySymbol symbol = end.GetWallEndFramingSymbol(_frameManager.FrameHost.Document, _frameManager.FrameHostProfile, frame)
                                  ?? _frameManager.FramingSymbols.VerticalStudSymbol.Symbol;
            end.ProfileCurve.FramingBeamsMngr.InitSymbol(symbol);

            double inwards = GetEndOffset(end) + GetMemberWidth(end) / 2;
            XYZ shift = (side == FrameSide.Left ? leftToRight : leftToRight.Negate()) * inwards;
            end.ProfileCurve.SetCurve(Line.CreateBound(bottom + shift, top + shift));
            return end;
        }

        /// <summary>
        /// The end's offset from the host's end, measured along the frame when the configuration
        /// asks it to follow the angle of the join.
        /// </summary>
        private static double GetEndOffset(EndFrameSegment end)
        {
            var config = end.ConnectionConfig;
            if (config == null)
            {
                return 0;
            }
            double sin = Math.Abs(Math.Sin(end.GetAngleT()));
            return config.RecalculateEndOffsetByConnectionAngle && sin > Tolerance
                ? config.FrameHostEndOffset / sin
                : config.FrameHostEndOffset;
        }

        private double GetMemberWidth(EndFrameSegment end)
        {
            if (end.ConnectionConfig == null)
            {
                return 0;
            }
            double width;
            EndFrameSegment.GetWallEndFramingSymbol(end.ConnectionConfig, end.EndType, end.JoinType, _frameManager.FrameHost.Document,
                _frameManager.FrameHostProfile, _frameManager.Frame, out width);
            if (width > Tolerance)
            {
                return width;
            }
            FamilySymbol symbol = end.ProfileCurve?.FramingBeamsMngr?.GetDefaultSymbol(_frameManager.FrameHost.Document);
            return symbol != null ? FramingBeamUtils.GetB(symbol) : 0;
        }
    }
}
