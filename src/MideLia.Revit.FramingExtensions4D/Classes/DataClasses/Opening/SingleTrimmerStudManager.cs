using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.TrimmerStudManagers;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Revit.FramingExtensions4D.Frame.FrameElements.Opening;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// One layer of trimmer studs beside an opening (or between two joined openings): its studs
    /// on the left and right, where they run (e.g. bottom plate to header) and the custom trimmer
    /// configuration they were made from. The width a layer takes is the sum of its studs' widths.
    /// </summary>
    public class SingleTrimmerStudManager : TrimmerStudManager
    {
        public SingleTrimmerStudManager()
        {
        }

        public SingleTrimmerStudManager(int count) : base(count)
        {
        }

        /// <summary>
        /// UID of the gap between joined openings the layer stands in (empty beside a single
        /// opening).
        /// </summary>
        public string InBetweenUid { get; set; }

        public CustomTrimmerType CustomTrimmerType { get; set; }

        /// <summary>
        /// The layers of this manager (one here; a main manager adds its child layers).
        /// </summary>
        protected virtual IEnumerable<SingleTrimmerStudManager> GetLayers()
        {
            yield return this;
        }

        private List<VerticalFrameSegment> GetSideSegments(FrameSide side)
        {
            return GetLayers().SelectMany(x => side == FrameSide.Left ? x.GetLeftSegments() : x.GetRightSegments())
                .Where(x => x != null)
                .ToList();
        }

        public bool HasTrimmers()
        {
            return GetLayers().Any(x => x.GetAllSegments().Any());
        }

        public bool HasCount(FrameSide side)
        {
            return GetSideSegments(side).Any() || (side == FrameSide.Left ? CountLeft : CountRight) > 0;
        }

        /// <summary>
        /// Width the trimmer studs take on the side: the sum of their widths.
        /// </summary>
        public double GetOffsetWidth(FrameSide side)
        {
            return GetSideSegments(side).Sum(x => x.ProfileCurve?.GetB() ?? 0);
        }

        /// <summary>
        /// Width the trimmer studs take on the left side (a middle trimmer of a join keeps its
        /// studs there).
        /// </summary>
        public double GetWidthLeft()
        {
            return GetOffsetWidth(FrameSide.Left);
        }

        /// <summary>
        /// Width of the stud nearest the opening on the side.
        /// </summary>
        public double GetFirstItemDimension(FrameSide side)
        {
            return GetSideSegments(side).FirstOrDefault()?.ProfileCurve?.GetB() ?? 0;
        }

        /// <summary>
        /// Width of the stud farthest from the opening on the side.
        /// </summary>
        public double GetLastItemDimension(FrameSide side)
        {
            return GetSideSegments(side).LastOrDefault()?.ProfileCurve?.GetB() ?? 0;
        }

        /// <summary>
        /// Width of the layers that stop under the header on the side (the header lies on them),
        /// with the width of the stud nearest the opening; true when a layer runs past the header
        /// to the top plate.
        /// </summary>
        public bool GetPassThroughDistanceTop(Document doc, out double widthUnderHeader, out double firstStudWidth,
            StudType headerStudType, FrameSide side)
        {
            widthUnderHeader = 0;
            bool passesHeader = false;
            foreach (SingleTrimmerStudManager layer in GetLayers())
            {
                if (EndsUnderHeader(layer.TrimmersType, headerStudType))
                {
                    widthUnderHeader += layer.GetLayerWidth(side);
                }
                else if (EndsAtTopPlate(layer.TrimmersType))
                {
                    passesHeader = true;
                }
            }
            firstStudWidth = GetB(doc, side);
            return passesHeader;
        }

        /// <summary>
        /// Width of the layers the sill runs over on the side (those that don't stand on the bottom
        /// plate), with the width of the stud nearest the opening; true when a layer starts above
        /// the bottom plate (on the sill).
        /// </summary>
        public bool GetPassThroughDistanceBottom(Document doc, out double widthOverSill, out double firstStudWidth, FrameSide side)
        {
            widthOverSill = 0;
            bool startsAbove = false;
            foreach (SingleTrimmerStudManager layer in GetLayers())
            {
                if (!StartsAtBottomPlate(layer.TrimmersType))
                {
                    widthOverSill += layer.GetLayerWidth(side);
                    startsAbove = true;
                }
            }
            firstStudWidth = GetB(doc, side);
            return startsAbove;
        }

        /// <summary>
        /// The same, with the placed stud of the side farthest from the opening instead of the
        /// width of the nearest one (null when none is placed).
        /// </summary>
        public bool GetPassThroughDistanceBottom(Document doc, out double widthOverSill, out FamilyInstance lastStud, FrameSide side)
        {
            lastStud = GetLastPlacedStud(doc, side);
            return GetPassThroughDistanceBottom(doc, out widthOverSill, out double _, side);
        }

        internal FamilyInstance GetLastPlacedStud(Document doc, FrameSide side)
        {
            return GetSideSegments(side).LastOrDefault()?.GetAllBeams(doc).LastOrDefault();
        }

        /// <summary>
        /// The placed studs of this layer only, each with the framing beam it was placed from and
        /// the item of the side's custom trimmer connection that made it (the items taken in
        /// order, each as often as its count).
        /// </summary>
        public List<Tuple<FamilyInstance, Tuple<FramingBeam, ItemInJoinVm>>> GetAllBeamsAndFramingBeamsOnlyCurrentLayer(Document doc)
        {
            var result = new List<Tuple<FamilyInstance, Tuple<FramingBeam, ItemInJoinVm>>>();
            AddBeams(doc, GetLeftSegments(), CustomTrimmerType?.CustomTypeLeft, result);
            AddBeams(doc, GetRightSegments(), CustomTrimmerType?.CustomTypeRight ?? CustomTrimmerType?.CustomTypeLeft, result);
            return result;
        }

        private static void AddBeams(Document doc, List<VerticalFrameSegment> segments, CustomConnectionBase connection,
            List<Tuple<FamilyInstance, Tuple<FramingBeam, ItemInJoinVm>>> result)
        {
            var items = new List<ItemInJoinVm>();
            if (connection?.Definition?.Items != null)
            {
                foreach (var item in connection.Definition.Items.Where(x => x?.JoinItemDefinition != null))
                {
                    for (int i = 0; i < Math.Max(1, item.JoinItemDefinition.Count); i++)
                    {
                        items.Add(item.JoinItemDefinition);
                    }
                }
            }
            foreach (VerticalFrameSegment segment in segments.Where(x => x?.ProfileCurve?.FramingBeamsMngr?.FramingBeams != null))
            {
                var framingBeams = segment.ProfileCurve.FramingBeamsMngr.FramingBeams;
                for (int k = 0; k < framingBeams.Count; k++)
                {
                    if (framingBeams[k]?.GetBeam(doc) is FamilyInstance beam)
                    {
                        ItemInJoinVm item = k < items.Count ? items[k] : items.LastOrDefault();
                        result.Add(Tuple.Create(beam, Tuple.Create(framingBeams[k], item)));
                    }
                }
            }
        }

        private double GetLayerWidth(FrameSide side)
        {
            var segments = side == FrameSide.Left ? GetLeftSegments() : GetRightSegments();
            return segments.Where(x => x != null).Sum(x => x.ProfileCurve?.GetB() ?? 0);
        }

        private static bool EndsUnderHeader(TrimmerType type, StudType headerStudType)
        {
            if (headerStudType == StudType.TopSupportHeaderStud)
            {
                return type == TrimmerType.BottomFrameToTopSupportHeader;
            }
            return type == TrimmerType.BottomFrameToHeader || type == TrimmerType.SillToHeader
                   || type == TrimmerType.SplittedSillToHeader || type == TrimmerType.SplittedSillToSplittedHeader
                   || type == TrimmerType.SillToSplittedHeader;
        }

        private static bool EndsAtTopPlate(TrimmerType type)
        {
            return type == TrimmerType.BottomFrameToTopFrame || type == TrimmerType.SillToTopFrame || type == TrimmerType.HeaderToTopFrame;
        }

        private static bool StartsAtBottomPlate(TrimmerType type)
        {
            return type == TrimmerType.BottomFrameToHeader || type == TrimmerType.BottomFrameToSill
                   || type == TrimmerType.BottomFrameToTopFrame || type == TrimmerType.BottomFrameToTopSupportHeader;
        }
    }

    public static class SingleTrimmerStudManagerExtensions
    {
        /// <summary>
        /// GetPassThroughDistanceTop with the placed stud of the side farthest from the opening
        /// instead of the width of the nearest one (null when none is placed); an extension, so a
        /// call with out var takes the width.
        /// </summary>
        public static bool GetPassThroughDistanceTop(this SingleTrimmerStudManager manager, Document doc, out double widthUnderHeader,
            out FamilyInstance lastStud, StudType headerStudType, FrameSide side)
        {
            lastStud = manager.GetLastPlacedStud(doc, side);
            return manager.GetPassThroughDistanceTop(doc, out widthUnderHeader, out double _, headerStudType, side);
        }
    }
}
