using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Bounding;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// Boxes (in the frame's directions) around the members other members must keep clear of:
    /// the plates, the studs at the frame ends, openings and T joins, and the common studs.
    /// </summary>
    public static class LimiitingFrameBoxesUtils
    {
        /// <summary>
        /// One box a plate segment (top plates, top cover, bottom plates, bottom pad), around its
        /// members: nothing may overlap the plates.
        /// </summary>
        public static List<OrientedBoundingBoxFromElements> GetProtectionBoxesCantOverlapPlates(TotalFrame frame, FramingHost frameHost)
        {
            var segments = new List<IEnumerable<FamilyInstance>>();
            Document doc = frameHost.Document;
            foreach (var segment in frame.GetTopPlateSegments().Concat(frame.GetBottomPlateSegments(true)).Where(x => x?.ProfileCurve != null))
            {
                segments.Add(segment.ProfileCurve.GetAllBeams(doc));
            }
            return CreateBoxes(frame, segments);
        }

        /// <summary>
        /// Boxes around the studs secondary vertical members (vertical noggings) may not take the
        /// place of: the frame end studs, the kings and trimmers of the openings and the T join
        /// studs.
        /// </summary>
        public static List<OrientedBoundingBoxFromElements> GetProtectionBoxesCantSecondartyVerticalStud(TotalFrame frame, FramingHost frameHost)
        {
            Document doc = frameHost.Document;
            var result = OrientedBoundingBoxFromElements.GetWallEndBoxes(frame, doc);
            var groups = new List<IEnumerable<FamilyInstance>>();
            foreach (FrameOpening opening in frame.FrameOpenings ?? new List<FrameOpening>())
            {
                groups.AddRange(opening.GetAllKingStudSegments().Select(x => x.GetAllBeams(doc)));
                groups.AddRange(opening.GetAllTrimmerStudSegments().Select(x => x.GetAllBeams(doc)));
            }
            groups.Add(frame.GetTJoinBeams(doc));
            result.AddRange(CreateBoxes(frame, groups));
            return result;
        }

        /// <summary>
        /// One box a common stud: where a cripple (or a cripple ridge) comes, the common stud in
        /// its way gives way.
        /// </summary>
        public static List<OrientedBoundingBoxFromElements> GetProtectionBoxesCantAddCripples(TotalFrame frame, FramingHost frameHost)
        {
            Document doc = frameHost.Document;
            var groups = new List<IEnumerable<FamilyInstance>>();
            foreach (var group in (frame.VerticalSegmentGroups ?? new List<VerticalFrameSegmentGroup>()).Where(x => x?.Segments != null))
            {
                groups.AddRange(group.Segments.Where(x => x != null).Select(x => x.GetAllBeams(doc)));
            }
            return CreateBoxes(frame, groups);
        }

        private static List<OrientedBoundingBoxFromElements> CreateBoxes(TotalFrame frame, IEnumerable<IEnumerable<FamilyInstance>> groups)
        {
            var result = new List<OrientedBoundingBoxFromElements>();
            var fv = frame?.CommonWallFrameInfo?.FrameV;
            if (fv == null)
            {
                return result;
            }
            foreach (IEnumerable<FamilyInstance> members in groups)
            {
                var box = new OrientedBoundingBoxFromElements(fv.Normal, fv.BottomToTop, fv.LeftToRight);
                box.Add(members.Where(x => x != null), false);
                if (!box.IsEmpty)
                {
                    result.Add(box);
                }
            }
            return result;
        }
    }
}
