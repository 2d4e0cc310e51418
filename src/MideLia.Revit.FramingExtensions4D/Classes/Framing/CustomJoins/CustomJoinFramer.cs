/*
 * Places the vertical members of one frame end. UpdateSideProfileBeams takes the end's profile
 * line and asks GetMemberLines for one line and type per member. It then fits each line between
 * the frame's top and bottom profile segments, hands the fitted lines to
 * TJoinUpdater.PlaceMembers, and finally tags the end's beams with its side.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Frame;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    /// <summary>
    /// Places the members of a frame end: the members of its custom join laid out from the end
    /// into the frame (the first one on the end's line), or one member of the end's type on its
    /// line when the end is not a custom join; each member is fitted between the plates.
    /// </summary>
    public class CustomJoinFramer
    {
        private readonly WallFramingManager _frameManager;

        public CustomJoinFramer(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        public void UpdateSideProfileBeams(FramingHost frameHost, Document doc, EndFrameSegment frameEnd, Level level, TotalFrame frame)
        {
            Line line = frameEnd?.ProfileCurve?.GetLine();
            if (line == null)
            {
                return;
            }
            // GetInsertCurve, with findIntersections set, trims each member line against the top
            // and bottom profile segments; a member whose curve or type comes back null is
            // dropped, not placed.
            var lines = GetMemberLines(doc, frameEnd, line)
                .Select(x => Tuple.Create(frameEnd.GetInsertCurve(_frameManager.DatumPlane, doc, frame,
                    uid => frame.SearchTopProfileSegment(uid), uid => frame.SearchBottomProfileSegment(uid),
                    c: x.Item1, findIntersections: true), x.Item2))
                .Where(x => x.Item1 != null && x.Item2 != null)
                .ToList();
            TJoinUpdater.PlaceMembers(_frameManager, frameEnd, lines, level);
            // Runs over every beam the end reports after placement, so each one, old or new,
            // carries the end's side.
            frameEnd.GetAllBeams(doc).ForEach(x => VerticalFrameSegment.SetSideParameterToBeam(x, frameEnd.Side));
        }

        private List<Tuple<Line, FamilySymbol>> GetMemberLines(Document doc, EndFrameSegment frameEnd, Line line)
        {
            var connection = frameEnd.ConnectionConfig?.CustomConnection;
            if (!frameEnd.IsCustomJoin() || connection == null)
            {
                FamilySymbol symbol = frameEnd.ProfileCurve.FramingBeamsMngr?.GetDefaultSymbol(doc)
                                      ?? _frameManager.FramingSymbols.VerticalStudSymbol.Symbol;
                return new List<Tuple<Line, FamilySymbol>> { Tuple.Create(line, symbol) };
            }
            // The right end faces left, so LeftToRight is negated to make the analyzer lay members
            // out into the frame from either side.
            XYZ intoFrame = frameEnd.Side == FrameSide.Right
                ? _frameManager.DatumPlane.LeftToRight.Negate()
                : _frameManager.DatumPlane.LeftToRight;
            var items = new CustomJoinAnalyzer(connection, _frameManager.CurrentLayerWidth, doc)
                .AnalyzeEnd(line.GetEndPoint(0), intoFrame, _frameManager.DatumPlane.Normal)
                .Where(x => x.Symbol?.Symbol != null)
                .ToList();
            // With no typed items the list is empty and no member is placed for this end.
            if (items.Count == 0)
            {
                return new List<Tuple<Line, FamilySymbol>>();
            }
            // Subtracting the first item's X move puts it on the end's line: items at X 0.1 and
            // 0.3 end up shifted 0 and 0.2, each plus its own Y move.
            XYZ firstOnLine = items[0].TranslationFromZeroXAxis;
            return items.Select(x => Tuple.Create((Line)line.CreateTransformed(Transform.CreateTranslation(
                    x.TranslationFromZeroXAxis - firstOnLine + x.TranslationFromXAxisToYAxis)), x.Symbol.Symbol))
                .ToList();
        }
    }
}
