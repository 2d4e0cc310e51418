/*
 * Top cripples are rebuilt in this order. CreateUpdateTopCripples checks that the opening allows
 * them, measures the header width and asks the cripple manager for the diagonal layout.
 * CreateUpdateTopCrippleBySideDiagonal then sets the shared line provider, origin and direction,
 * works out node positions and hands them to CrippleSegmentSyncWithNeeded together with this
 * object as its segment calculator. Calculate turns those positions into member lines through
 * GetNodeLine, which reads that shared state, so it must not run before the state is set. Finally
 * each unlocked cripple segment gets its beam placed and end-cut, and the vertical ones are
 * returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Intersect;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame;
using FramingBeam = MideLia.Revit.FramingExtensions4D.Classes.DataClasses.FramingBeam;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top
{
    /// <summary>
    /// Frames the top cripples of an opening as diagonal panels (a truss between the header and
    /// the top plates): the panel nodes lie along the header at the top cripple spacing after the
    /// diagonal offset (or at the studs the cripples are aligned with). A Pratt panel has a
    /// vertical at every node and diagonals falling towards the middle; a Warren panel has only
    /// diagonals, running up and down in turn.
    /// </summary>
    public class TopCrippleUpdater : ITopCrippleUpdater, ICrippleSegmentsCalculator
    {
        /// <summary>
        /// Applies to node gaps, spacing and member length, all in model length units.
        /// </summary>
        private const double Tolerance = 1e-6;

        private readonly FramingHost _frameHost;
        private readonly TotalFrame _frame;
        private readonly FrameOpening _fOpening;
        private readonly IProfileIntersectionProvider _intersectManager;
        private readonly Level _level;
        private readonly FamilySymbol _symbol;
        private readonly SharedSegmentAndHeader _openingHeader;
        private readonly CrippleStudManager _crippleStudManager;
        private readonly Document _doc;
        /// <summary>
        /// These four fields are reset on every CreateUpdateTopCrippleBySideDiagonal call and read
        /// by Calculate and GetNodeLine; before the first call _lineProvider and _origin are null.
        /// </summary>
        private TopCrippleInsertLineProvider _lineProvider;
        private List<double> _nodes = new List<double>();
        private XYZ _origin;
        private XYZ _leftToRight;

        private TopCrippleUpdater(FramingHost frameHost, TotalFrame frame, FrameOpening fOpening, IProfileIntersectionProvider intersectManager,
            Level level, FamilySymbol symbol, SharedSegmentAndHeader openingHeader, CrippleStudManager crippleStudManager)
        {
            _frameHost = frameHost;
            _frame = frame;
            _fOpening = fOpening;
            _intersectManager = intersectManager;
            _level = level;
            _symbol = symbol;
            _openingHeader = openingHeader;
            _crippleStudManager = crippleStudManager;
            // The document is taken from the host, not passed in separately.
            _doc = frameHost.Document;
        }

        public static TopCrippleUpdater GetTopCrippleUpdater(FramingHost frameHost, TotalFrame frame, FrameOpening fOpening,
            IProfileIntersectionProvider intersectManager, Level level, FamilySymbol symbol, SharedSegmentAndHeader openingHeader,
            CrippleStudManager crippleStudManager)
        {
            return new TopCrippleUpdater(frameHost, frame, fOpening, intersectManager, level, symbol, openingHeader, crippleStudManager);
        }

        /// <summary>
        /// The width the top cripples are laid out over: the opening's header measured along the
        /// frame's left to right (0 without a header).
        /// </summary>
        public static double GetTopCrippleLength(Document doc, TotalFrame frame, FrameOpening fOpening)
        {
            var curve = fOpening?.OpeningHeader?.TopSegment?.ProfileCurve?.GetCurve();
            if (curve == null)
            {
                return 0;
            }

            // The width is the header's span projected on LeftToRight, so a sloped or reversed
            // header still gives its horizontal extent. Example: a header from (5,0,10) to
            // (1,0,11) with LeftToRight (1,0,0) gives |(-4)| = 4.
            return Math.Abs((curve.GetEndPoint(1) - curve.GetEndPoint(0)).DotProduct(frame.CommonWallFrameInfo.FrameV.LeftToRight));
        }

        public void CreateUpdateTopCripples(bool headerFrameExists)
        {
            // When top cripples are not allowed, every member the cripple manager holds is deleted
            // and nothing is framed.
            if (!OpeningUpdater.IsTopCripplesAllowed(_fOpening, headerFrameExists))
            {
                FrameDeleter.Delete(_crippleStudManager, _doc);
                return;
            }

            // Any failure here is swallowed, so the opening simply ends up with no new top
            // cripples registered for alignment.
            try
            {
                double width = GetTopCrippleLength(_doc, _frame, _fOpening);
                int startPointIndex = _crippleStudManager.CalculateTopDiagonalData(width, out double startPoint, out double endPointPartLength);
                var tools = _frame.CommonWallFrameInfo.ToolsSettings;
                var newCripples = CreateUpdateTopCrippleBySideDiagonal(startPointIndex, _crippleStudManager.GetLeftSegment(),
                    _frame.CommonWallFrameInfo.FrameV.LeftToRight, endPointPartLength, startPoint, OpeningUpdater._verticalSegmenstForCripples,
                    tools.AutoAllignCripplesWithStuds.Value, width, _fOpening.OpeningInfo.OpeningUID, _fOpening.GetOffsetInfoWithRecalculations());
                // The returned verticals are collected in a shared list that the bottom cripples
                // are later aligned against.
                OpeningUpdater._topCripplesFroBottomCrippleAllign.AddRange(newCripples);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Lays the panel nodes out from the start of the header (the offset part first when
        /// startPointIndex is 1, the part left over last), syncs the cripple segments with the
        /// panel members and places them. Returns the verticals, which the bottom cripples can be
        /// aligned with.
        /// </summary>
        public List<VerticalFrameSegment> CreateUpdateTopCrippleBySideDiagonal(int startPointIndex, VerticalFrameSegment leftSegment, XYZ leftToRight,
            double endPointPartLength, double startPoint, List<VerticalFrameSegment> verticalSegments, bool useVerticalSegments, double width,
            string openingUid, OffsetInfo offsets)
        {
            // Without offset info the studs run right up to where the line leaves the profile (top
            // offset 0).
            _lineProvider = new TopCrippleInsertLineProvider(_frame, _doc, _openingHeader, OpeningUpdater.OverlayManagerSingelton,
                _intersectManager, openingUid, _fOpening, offsets?.TopOffset ?? 0);
            _leftToRight = leftToRight.Normalize();
            _origin = GetOrigin(leftSegment);
            // With neither a header line nor a left segment there is no reference point, so
            // nothing is synced or framed.
            if (_origin == null)
            {
                return new List<VerticalFrameSegment>();
            }

            // Stud-aligned nodes are used only when the setting is on and a stud list was actually
            // supplied; otherwise the nodes come from the spacing.
            _nodes = useVerticalSegments && verticalSegments != null
                ? GetNodesAtStuds(verticalSegments, width)
                : GetNodesBySpacing(startPointIndex, startPoint, endPointPartLength, width);

            var placementData = new CripplePlacementData { Length = width, Spacing = _crippleStudManager.TopCrippleStudSpacing, Positions = _nodes };
            new CrippleSegmentSyncWithNeeded(_crippleStudManager, this, _doc).Sync(placementData);
            // The manager's length is updated only after the sync, which is given the same width
            // through placementData.
            _crippleStudManager.Length = width;

            var verticals = new List<VerticalFrameSegment>();
            foreach (var segment in _crippleStudManager.LeftStuds.Segments)
            {
                Line line = segment?.ProfileCurve?.GetLine();
                // Segments whose beams are locked keep their current beam and are left out of the
                // returned verticals.
                if (line == null || segment.ProfileCurve.IsAnyBeamLocked(_doc))
                {
                    continue;
                }

                CreateUpdateBeam(segment, line, openingUid);
                // Diagonals are framed too, but only members along BottomToTop are returned for
                // bottom-cripple alignment.
                if (VectorUtils.IsCollinearVectors(line.Direction, _frame.CommonWallFrameInfo.FrameV.BottomToTop))
                {
                    verticals.Add(new VerticalFrameSegment(line, verticals.Count, FrameSide.Undefined));
                }
            }

            return verticals;
        }

        /// <summary>
        /// The panel members between the nodes.
        /// </summary>
        public List<VerticalFrameSegment> Calculate(CripplePlacementData placementData)
        {
            var result = new List<VerticalFrameSegment>();
            // A node whose line provider finds no top is null; it gets no vertical and no diagonal
            // to or from it.
            var nodes = placementData.Positions.Select(GetNodeLine).ToList();
            bool pratt = _crippleStudManager.CriplePanelType == CrippleType.Pratt;
            // Middle of the panel width, in the same units as the positions, used to pick each
            // Pratt diagonal's direction.
            double middle = placementData.Length / 2;
            for (int i = 0; i < nodes.Count; i++)
            {
                if (nodes[i] == null)
                {
                    continue;
                }

                // In a Pratt panel each node contributes its own vertical from header to top.
                if (pratt)
                {
                    AddSegment(result, nodes[i].InsertLine.GetEndPoint(0), nodes[i].InsertLine.GetEndPoint(1), nodes[i]);
                }

                // The last node, or a node followed by a missing one, has no diagonal to the
                // right.
                if (i + 1 >= nodes.Count || nodes[i + 1] == null)
                {
                    continue;
                }

                // Pratt diagonals fall towards the middle; Warren diagonals go up and down in turn.
                bool rising = pratt
                    ? (placementData.Positions[i] + placementData.Positions[i + 1]) / 2 < middle
                    : i % 2 == 0;
                // Example with positions 0,2,4,6,8 (middle 4): for Pratt the panel midpoints 1 and
                // 3 are below 4, so those diagonals go from node i's bottom to node i+1's top;
                // midpoints 5 and 7 go from node i+1's bottom to node i's top. For Warren, i = 0
                // and 2 take the first form and i = 1 and 3 the second.
                if (rising)
                {
                    AddSegment(result, nodes[i].InsertLine.GetEndPoint(0), nodes[i + 1].InsertLine.GetEndPoint(1), nodes[i]);
                }
                else
                {
                    AddSegment(result, nodes[i + 1].InsertLine.GetEndPoint(0), nodes[i].InsertLine.GetEndPoint(1), nodes[i]);
                }
            }

            return result;
        }

        private void AddSegment(List<VerticalFrameSegment> result, XYZ bottom, XYZ top, CrippleInsertLineData data)
        {
            // Zero-length members, such as a vertical at a node where header and top coincide, are
            // dropped.
            if (bottom.DistanceTo(top) < Tolerance)
            {
                return;
            }

            // The index is the member's position in the result, and a diagonal takes node i's
            // plate and header UIDs even when its top lies above node i+1.
            result.Add(new VerticalFrameSegment(LineUtils.NewLineBound(bottom, top), result.Count, FrameSide.Left)
            {
                TopUID = data.TopUID ?? "",
                BottomUID = data.BottomUID ?? ""
            });
        }

        private CrippleInsertLineData GetNodeLine(double position)
        {
            // Positions are distances from the origin along the normalized left-to-right
            // direction. The point moved onto the header by the provider is not used here.
            XYZ point = _origin + _leftToRight * position;
            return _lineProvider.GetTopCrippleInsertLineData(ref point);
        }

        private XYZ GetOrigin(VerticalFrameSegment leftSegment)
        {
            Curve headerLine = _lineProvider.GetHeaderLine();
            if (headerLine == null)
            {
                // Without a header line the left segment's start point becomes the origin.
                return leftSegment?.ProfileCurve?.GetStartPoint();
            }

            XYZ start = headerLine.GetEndPoint(0);
            XYZ end = headerLine.GetEndPoint(1);
            // The origin is whichever header end comes first along left-to-right. Example: ends at
            // x = 5 and x = 1 give (1 - 5) = -4 < 0, so the end at x = 1 is used.
            return (end - start).DotProduct(_leftToRight) < 0 ? end : start;
        }

        private List<double> GetNodesBySpacing(int startPointIndex, double startPoint, double endPointPartLength, double width)
        {
            var nodes = new List<double> { 0 };
            double spacing = _crippleStudManager.TopCrippleStudSpacing;
            // The offset first part is used only when startPointIndex is 1. Example: width 10,
            // startPoint 1, spacing 4, endPointPartLength 1 gives lastPanelEnd 9 and nodes 0, 1,
            // 5, 9, then 10.
            double position = startPointIndex == 1 ? startPoint : 0;
            if (position > Tolerance)
            {
                nodes.Add(position);
            }

            double lastPanelEnd = width - endPointPartLength;
            // A zero or negative spacing adds no inner nodes, so the loop cannot run forever.
            if (spacing > Tolerance)
            {
                while (position + spacing <= lastPanelEnd + Tolerance)
                {
                    position += spacing;
                    nodes.Add(position);
                }
            }

            // The far end is added unless the last spaced node already reaches it within
            // tolerance.
            if (width - nodes.Last() > Tolerance)
            {
                nodes.Add(width);
            }

            return nodes;
        }

        private List<double> GetNodesAtStuds(List<VerticalFrameSegment> verticalSegments, double width)
        {
            // Stud start points are projected on the left-to-right direction, and only those
            // strictly inside the width are kept, so the ends never duplicate within tolerance.
            var nodes = verticalSegments
                .Select(x => x?.ProfileCurve?.GetStartPoint())
                .Where(x => x != null)
                .Select(x => (x - _origin).DotProduct(_leftToRight))
                .Where(x => x > Tolerance && x < width - Tolerance)
                .ToList();
            nodes.Add(0);
            nodes.Add(width);
            // Distinct removes only exactly equal positions before they are sorted left to right.
            return nodes.Distinct().OrderBy(x => x).ToList();
        }

        private void CreateUpdateBeam(VerticalFrameSegment segment, Line line, string openingUid)
        {
            // The segment's framing beams are reset with a count of 1, after which slot 0 is the
            // only one used.
            UtilsWallPlus.RemoveAddSegmentFramingBeams(segment.ProfileCurve, 1, _doc);
            var framingBeam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[0];
            var beam = framingBeam.GetBeam(_doc) as FamilyInstance;
            // Without a symbol, or when the overlay manager refuses this line for a top cripple of
            // the opening, the segment's beam is removed instead of placed.
            if (_symbol == null ||
                !OpeningUpdater.OverlayManagerSingelton.CanAddElement(line, _symbol, null, StudType.TopCrippleStud, openingUid, _frame.Get180()))
            {
                framingBeam.RemoveAll(_doc);
                return;
            }

            bool disallowJoins = _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins ?? false;
            // An existing beam is moved to the new line; otherwise a new one is created and stored
            // in slot 0, wrapping the previous framing-beam record.
            if (beam != null)
            {
                UtilsWallPlus.AssignLocationCurve(beam, line, _symbol, segment.ProfileCurve.FramingBeamsMngr, disallowJoins);
            }
            else
            {
                beam = BeamCreator.CreateBeam(_frame.GetCreateBeamData(), _frameHost.UniqueId, _doc, _symbol, _level, line,
                    disallowJoins, false, openingUid);
                segment.ProfileCurve.FramingBeamsMngr.FramingBeams[0] = new FramingBeam(beam, framingBeam);
            }

            // Beam creation can return null, and then no parameters or slopes are set.
            if (beam == null)
            {
                return;
            }

            // Both cut ends are square to the members met there: the header below, the top plate
            // above.
            var fv = _frame.CommonWallFrameInfo.FrameV;
            Element header = _openingHeader?.Header?.GetAllBeams(_doc, false).LastOrDefault();
            // The plate is found from the segment's TopUID, which AddSegment copied from the node
            // line data.
            Element plate = _frame.SearchTopProfileSegment(segment.TopUID)?.ProfileCurve?.GetAllBeams(_doc).FirstOrDefault();
            BeamCreator.SetCenterAndOtherCommonParameters(beam, _frame.GetCreateBeamData(), false);
            BeamCreator.SetBottomSlope(beam, header, fv, true, false, false, true);
            BeamCreator.SetTopSlope(beam, plate, fv, true, false, false, true);
            // The placed beam is recorded with the overlay manager under the top cripple type, the
            // opening and the segment's tag.
            OpeningUpdater.OverlayManagerSingelton.Add(beam, StudType.TopCrippleStud, openingUid, segment.TMP_TAG);
        }
    }
}
