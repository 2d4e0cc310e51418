using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.ElementUtils.StorageClasses;
using MideLia.Revit.Extentions.Calculate.Intersections;
using MideLia.Revit.FramingExtensions4D.Classes.Bounding;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update
{
    /// <summary>
    /// One member placed for an opening during an openings update: the element, its kind, the
    /// opening it belongs to, a free tag and its box.
    /// </summary>
    public class OverlayMember
    {
        public FamilyInstance Element { get; set; }

        public StudType Type { get; set; }

        public string OpeningUid { get; set; }

        public string Tag { get; set; }

        public OrientedXYZBox Box { get; set; }
    }

    /// <summary>
    /// Keeps track of the members placed for the frame's openings during one openings update, so
    /// that members of neighbouring openings do not overlap: a member is placed only where no
    /// member of another opening stands, and studs can find the other openings' members they run
    /// into.
    /// </summary>
    public class OpeningOverlayManager
    {
        private readonly TotalFrame _frame;
        private readonly Document _doc;
        private readonly List<OverlayMember> _members = new List<OverlayMember>();
        private readonly List<OverlayMember> _kings = new List<OverlayMember>();
        private readonly List<OverlayMember> _sillsAndHeaders = new List<OverlayMember>();
        private readonly List<ElementId> _markedOut = new List<ElementId>();

        public OpeningOverlayManager(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
            Intersector = new OpeningOverlayIntersector(this);
        }

        /// <summary>The frame's outline with its offsets; members whose middle lies outside it are not placed.</summary>
        public FramePolygon FrameProfileWithOffsetsPolygon { get; set; }

        /// <summary>Finds the members of other openings a stud runs into.</summary>
        public OpeningOverlayIntersector Intersector { get; }

        /// <summary>Every member registered so far (kings, trimmers, sills, headers, cripples...).</summary>
        public IEnumerable<OverlayMember> Members => _members.Concat(_kings).Concat(_sillsAndHeaders);

        /// <summary>Members marked out: kings overlapping another opening's kings, and members the updaters flagged.</summary>
        public IReadOnlyList<ElementId> MarkedOut => _markedOut;

        public void Add(Element beam, StudType type, string openingUid, string tag = null)
        {
            Register(_members, beam as FamilyInstance, type, openingUid, tag);
        }

        public void AddKing(FamilyInstance beam, StudType type, string openingUid)
        {
            Register(_kings, beam, type, openingUid, null);
        }

        public void AddSillHeader(FamilyInstance beam, StudType type, string openingUid)
        {
            Register(_sillsAndHeaders, beam, type, openingUid, null);
        }

        public void AddElementToMarkOut(Element beam)
        {
            if (beam != null && !_markedOut.Contains(beam.Id))
            {
                _markedOut.Add(beam.Id);
            }
        }

        /// <summary>
        /// Marks out the kings (and trimmers) that overlap kings of another opening: the two
        /// openings are too close to be framed each with its own kings.
        /// </summary>
        public void MarkOutIntersectingKings()
        {
            for (int i = 0; i < _kings.Count; i++)
            {
                for (int j = i + 1; j < _kings.Count; j++)
                {
                    OverlayMember a = _kings[i];
                    OverlayMember b = _kings[j];
                    if (a.OpeningUid == b.OpeningUid || a.Box == null || b.Element == null)
                    {
                        continue;
                    }
                    Line bLine = GetLine(b.Element);
                    if (bLine != null && OrientedXyzBoxUtils.IsIntersectingBox(a.Box, bLine, null, null, null, null, false))
                    {
                        AddElementToMarkOut(a.Element);
                        AddElementToMarkOut(b.Element);
                    }
                }
            }
        }

        /// <summary>True when kings marked out as overlapping still stand in the document.</summary>
        public bool IsKingIntersected(Document doc)
        {
            var kingIds = new HashSet<ElementId>(_kings.Where(x => x.Element != null).Select(x => x.Element.Id));
            return _markedOut.Any(id => kingIds.Contains(id) && (doc ?? _doc)?.GetElement(id) != null);
        }

        /// <summary>
        /// Whether a sill or header member can go along the line: its middle must lie in the
        /// frame outline and it may not run through a sill or header already placed.
        /// </summary>
        public bool CanAddSillHeader(Line insertCurve, FamilySymbol symbol, XYZ facing, bool isTopSupportHeader)
        {
            if (insertCurve == null)
            {
                return false;
            }
            if (!IsInsideFrame(insertCurve))
            {
                return false;
            }
            if (isTopSupportHeader)
            {
                // A support header sits over the opening's own header by design.
                return true;
            }
            return !_sillsAndHeaders.Any(x => x.Box != null && RunsThrough(x.Box, insertCurve, symbol, facing));
        }

        /// <summary>
        /// Whether a stud-like member of the opening can go along the curve: its middle must lie in
        /// the frame outline and it may not run through a member of another opening (the member
        /// met at its top, when given, does not count).
        /// </summary>
        public bool CanAddElement(Curve insertCurve, FamilySymbol fs, PointAndElement topIntersect, StudType type,
            string openingUid, bool rotated180)
        {
            if (insertCurve == null)
            {
                return false;
            }
            if (!IsInsideFrame(insertCurve))
            {
                return false;
            }
            ElementId topId = topIntersect?.Element?.Id;
            XYZ facing = _frame?.CommonWallFrameInfo?.FrameV?.Normal;
            if (facing != null && rotated180)
            {
                facing = facing.Negate();
            }
            return !Members.Any(x => x.Box != null
                                     && x.OpeningUid != openingUid
                                     && (topId == null || x.Element == null || x.Element.Id != topId)
                                     && RunsThrough(x.Box, insertCurve, fs, facing));
        }

        /// <summary>
        /// True when a sill or header of another opening lies above the opening (over its width),
        /// so that top cripples of this opening run up to it.
        /// </summary>
        public bool IsAnyOpeningAbove(FrameOpening fOpening)
        {
            var fv = _frame?.CommonWallFrameInfo?.FrameV;
            string uid = fOpening?.OpeningInfo?.OpeningUID;
            List<FamilyInstance> headers;
            try
            {
                headers = fOpening?.OpeningHeader?.GetAllBeams(_doc, false) ?? new List<FamilyInstance>();
            }
            catch
            {
                headers = new List<FamilyInstance>();
            }
            if (fv == null || !headers.Any())
            {
                return false;
            }
            XYZ across = fv.LeftToRight.Normalize();
            XYZ up = fv.BottomToTop.Normalize();
            var points = headers.Select(GetLine).Where(x => x != null).SelectMany(x => new[] { x.GetEndPoint(0), x.GetEndPoint(1) }).ToList();
            if (!points.Any())
            {
                return false;
            }
            double left = points.Min(p => p.DotProduct(across));
            double right = points.Max(p => p.DotProduct(across));
            double top = points.Max(p => p.DotProduct(up));

            foreach (OverlayMember other in _sillsAndHeaders.Where(x => x.OpeningUid != uid && x.Element != null))
            {
                Line line = GetLine(other.Element);
                if (line == null)
                {
                    continue;
                }
                double a = line.GetEndPoint(0).DotProduct(across);
                double b = line.GetEndPoint(1).DotProduct(across);
                bool overlaps = Math.Max(a, b) > left && Math.Min(a, b) < right;
                bool above = Math.Min(line.GetEndPoint(0).DotProduct(up), line.GetEndPoint(1).DotProduct(up)) > top;
                if (overlaps && above)
                {
                    return true;
                }
            }
            return false;
        }

        private bool IsInsideFrame(Curve curve)
        {
            if (FrameProfileWithOffsetsPolygon == null)
            {
                return true;
            }
            try
            {
                return FrameProfileWithOffsetsPolygon.IsInside(curve.Evaluate(0.5, true));
            }
            catch
            {
                return true;
            }
        }

        /// <summary>True when the member along the curve (with the symbol's section) passes through the box.</summary>
        private static bool RunsThrough(OrientedXYZBox box, Curve curve, FamilySymbol symbol, XYZ facing)
        {
            if (!(curve is Line line))
            {
                return OrientedXyzBoxUtils.IsLineIntersectingBoxes(curve, new List<OrientedXYZBox> { box }, false);
            }
            Line l1 = null, l2 = null, l3 = null, l4 = null;
            if (symbol != null && facing != null)
            {
                OrientedXyzBoxUtils.GetBeamLines(line, symbol, facing, out l1, out l2, out l3, out l4);
            }
            return OrientedXyzBoxUtils.IsIntersectingBox(box, line, l1, l2, l3, l4, false);
        }

        private void Register(List<OverlayMember> into, FamilyInstance beam, StudType type, string openingUid, string tag)
        {
            if (beam == null)
            {
                return;
            }
            into.RemoveAll(x => x.Element != null && x.Element.Id == beam.Id);
            OrientedXYZBox box = null;
            try
            {
                box = new OrientedBoundingBoxFromElement(beam).GetBox();
            }
            catch
            {
            }
            into.Add(new OverlayMember { Element = beam, Type = type, OpeningUid = openingUid, Tag = tag, Box = box });
        }

        internal static Line GetLine(Element element)
        {
            return (element?.Location as LocationCurve)?.Curve as Line;
        }
    }

    /// <summary>
    /// Casts rays from a stud's end along the frame to find the member of another opening it runs
    /// into. While CheckIntersections is off (horizontal members are still being built) nothing
    /// is found.
    /// </summary>
    public class OpeningOverlayIntersector
    {
        private readonly OpeningOverlayManager _manager;

        public OpeningOverlayIntersector(OpeningOverlayManager manager)
        {
            _manager = manager;
        }

        public bool CheckIntersections { get; set; } = true;

        /// <summary>Elements the rays ignore; Init empties it.</summary>
        public HashSet<ElementId> Ignored { get; } = new HashSet<ElementId>();

        /// <summary>Starts a new search round: forgets the ignored elements.</summary>
        public void Init()
        {
            Ignored.Clear();
        }

        /// <summary>
        /// The nearest registered member of another opening than openingUid (the ray starts on
        /// the opening's own members), of the given kind (any kind for StudType.INVALID), that the
        /// ray from the point along the direction enters, with the entry point: e.g. the trimmer
        /// of an opening below that a trimmer runs down onto. Null when nothing is met or checks
        /// are off. The ray lies in the frame's plane, so the normal adds nothing; what each
        /// trailing flag selects can't be told from the callers, so they don't narrow the search.
        /// </summary>
        public PointAndElement IntersectWithElement(XYZ point, XYZ direction, XYZ normal, string openingUid, StudType studType,
            bool option1 = false, bool option2 = false, bool option3 = false,
            bool option4 = false, bool option5 = false, bool option6 = false)
        {
            if (!CheckIntersections)
            {
                return null;
            }
            var candidates = _manager.Members.Where(x => x.OpeningUid != openingUid && (studType == StudType.INVALID || x.Type == studType));
            return Nearest(candidates, point, direction);
        }

        /// <summary>
        /// The nearest registered member (a stud of an opening or a sill or header at an opening's
        /// edge) that the ray from the point along the direction enters; ridge studs stop there.
        /// With onlyMembersOfOtherOpenings the members of the given opening are left out.
        /// </summary>
        public PointAndElement IntersectWithElementOrOpeningEdgeHeader(XYZ point, XYZ direction, string openingUid, StudType studType,
            XYZ normal, bool onlyMembersOfOtherOpenings)
        {
            if (!CheckIntersections)
            {
                return null;
            }
            var candidates = _manager.Members.Where(x => !onlyMembersOfOtherOpenings || x.OpeningUid != openingUid);
            return Nearest(candidates, point, direction);
        }

        private PointAndElement Nearest(IEnumerable<OverlayMember> candidates, XYZ point, XYZ direction)
        {
            if (point == null || direction == null || direction.IsZeroLength())
            {
                return null;
            }
            PointAndElement best = null;
            double bestDistance = double.MaxValue;
            foreach (OverlayMember member in candidates)
            {
                if (member.Box == null || member.Element == null || Ignored.Contains(member.Element.Id))
                {
                    continue;
                }
                XYZ entry = OrientedXyzBoxUtils.GetRayEntryPoint(member.Box, point, direction);
                if (entry == null)
                {
                    continue;
                }
                double distance = entry.DistanceTo(point);
                if (distance < bestDistance)
                {
                    bestDistance = distance;
                    best = new PointAndElement(entry, member.Element);
                }
            }
            return best;
        }
    }
}
