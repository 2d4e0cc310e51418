using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.TrimmerStudManagers;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Frame;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// Openings standing so close to each other that they are framed together: the openings of
    /// the join (left to right), the headers, sills and top support headers shared between them,
    /// the kings and trimmers at the outer ends, the trimmers between neighbouring openings and
    /// the cripples and top/bottom trimmers of the whole join.
    /// </summary>
    public class JoinedFrameOpening
    {
        /// <summary>
        /// Each new instance gets a fresh UID; deserialization replaces it with the stored one.
        /// </summary>
        public string OpeningUid { get; set; } = Guid.NewGuid().ToString();

        /// <summary>
        /// The openings of the join, ordered from left to right along the frame.
        /// </summary>
        [XmlIgnore]
        public List<FrameOpening> OpeningsInJoin { get; set; } = new List<FrameOpening>();

        /// <summary>
        /// When set, the in-between data is recalculated from the wall on every update.
        /// </summary>
        public bool UpdateOpeningByWallLink { get; set; }

        public SharedHeaders HeaderPool { get; set; }

        public SharedSills SillPool { get; set; }

        public SharedHeadersSimple TopSupportPool { get; set; }

        public JoinedOpeningInBetweens InBetweens { get; set; }

        public KingStudManagerWithCustomBlock LeftKingManager { get; set; }

        public KingStudManagerWithCustomBlock RightKingManager { get; set; }

        public MainTrimmerStudManager LeftTrimmerManager { get; set; }

        public MainTrimmerStudManager RightTrimmerManager { get; set; }

        /// <summary>
        /// The trimmers standing between neighbouring openings of the join.
        /// </summary>
        public List<InBetweenTrimmers> OtherTrimmerManagers { get; set; } = new List<InBetweenTrimmers>();

        public List<TopTrimmerStudManagerWithCustomBlock> TopTrimmerManagers { get; set; } = new List<TopTrimmerStudManagerWithCustomBlock>();

        public List<BottomTrimmerStudManagerWithCustomBlock> BottomTrimmerManagers { get; set; } = new List<BottomTrimmerStudManagerWithCustomBlock>();

        public List<CrippleStudManager> TopCrippleManagers { get; set; } = new List<CrippleStudManager>();

        public List<CrippleStudManager> BottomCrippleManagers { get; set; } = new List<CrippleStudManager>();

        public FrameOpening FindFrameOpening(string openingUid)
        {
            // Null entries and openings without info are skipped; null when no opening has the
            // UID.
            return OpeningsInJoin?.FirstOrDefault(x => x?.OpeningInfo != null && x.OpeningInfo.OpeningUID == openingUid);
        }

        /// <summary>
        /// The widest of the given openings of the join (null when none of them is in the join).
        /// </summary>
        public FrameOpening FindBiggestOpening(IEnumerable<string> openingUids)
        {
            if (openingUids == null)
            {
                return null;
            }
            // UIDs that are not in the join are ignored. Among equal widths, the first in the
            // given order wins, because OrderByDescending is stable.
            return openingUids.Select(FindFrameOpening)
                .Where(x => x != null)
                .OrderByDescending(x => x.OpeningInfo.Width)
                .FirstOrDefault();
        }

        public FrameOpening GetMostLeftOpening()
        {
            return OpeningsInJoin?.FirstOrDefault();
        }

        public FrameOpening GetMostRightOpening()
        {
            return OpeningsInJoin?.LastOrDefault();
        }

        /// <summary>
        /// The opening configuration the header of a shared segment is framed with: the one of the
        /// widest opening under the segment.
        /// </summary>
        public DefaultOpeningFrameInfoBase GetHeaderConfiguration(SharedOpeningSegmentWithInBetweens sharedSegment, TotalFrame frame, FramingHost frameHost)
        {
            // Null when the segment or its list is null, or when none of the segment's openings is
            // in the join.
            FrameOpening biggest = FindBiggestOpening(sharedSegment?.SharedSegment?.SharedBetween);
            return biggest?.OpeningSettings;
        }

        /// <summary>
        /// The king configuration of the outer opening on that side of the join.
        /// </summary>
        public CustomKingType GetKingSettings(FrameSide side, TotalFrame frame, FramingHost frameHost)
        {
            // Any side other than Left is taken as the right side.
            FrameOpening opening = side == FrameSide.Left ? GetMostLeftOpening() : GetMostRightOpening();
            return opening?.OpeningSettings?.CustomKingType;
        }

        /// <summary>
        /// The trimmer configuration of the outer opening on that side of the join.
        /// </summary>
        public CustomTrimmerType GetTrimmerSettings(FrameSide side, TotalFrame frame, FramingHost frameHost)
        {
            FrameOpening opening = side == FrameSide.Left ? GetMostLeftOpening() : GetMostRightOpening();
            return opening?.OpeningSettings?.CustomTrimmerType;
        }

        /// <summary>
        /// Width the kings and trimmers take beside the join on that side.
        /// </summary>
        public double GetSideWidth(Document doc, FrameSide side, TotalFrame frame)
        {
            // The width is 0 when neither a king nor a trimmer is set on that side.
            double width = 0;
            KingStudManagerWithCustomBlock king = side == FrameSide.Left ? LeftKingManager : RightKingManager;
            MainTrimmerStudManager trimmer = side == FrameSide.Left ? LeftTrimmerManager : RightTrimmerManager;
            if (king != null)
            {
                width += king.GetWidth(frame, doc, side);
            }
            if (trimmer != null)
            {
                width += trimmer.GetOffsetWidth(side);
            }
            return width;
        }

        /// <summary>
        /// The studs on both sides of one opening of the join: at the outer ends the join's kings
        /// and trimmers, between two openings the in-between trimmers (handed to
        /// onInBetweenTrimmers when given).
        /// </summary>
        public OpeningInJoinSideTrimmersKings GetLeftRightTrimmersOrKingsOfSingleOpening(int openingIndex,
            Action<InBetweenTrimmers, JoinedFrameOpening> onInBetweenTrimmers, Document doc, TotalFrame frame)
        {
            var result = new OpeningInJoinSideTrimmersKings();
            // With no openings, last is -1. With one opening, index 0 is both ends and gets both
            // outer kings and trimmers.
            int last = (OpeningsInJoin?.Count ?? 0) - 1;
            if (openingIndex == 0)
            {
                result.LeftKingManager = GetCustomKingManager(LeftKingManager, doc, frame);
                result.LeftMainTrimmerStudsManager = LeftTrimmerManager;
                result.LeftTrimmerManager = LeftTrimmerManager;
            }
            else
            {
                // In-between i-1 stands between openings i-1 and i; its Right trimmer belongs to
                // opening i. The callback fires only here, so walking all openings hands each
                // in-between over once.
                InBetweenTrimmers before = GetInBetweenTrimmers(openingIndex - 1);
                if (before != null)
                {
                    result.LeftTrimmerManager = before.Right;
                    onInBetweenTrimmers?.Invoke(before, this);
                }
            }
            if (openingIndex == last)
            {
                result.RightKingManager = GetCustomKingManager(RightKingManager, doc, frame);
                result.RightMainTrimmerStudsManager = RightTrimmerManager;
                result.RightTrimmerManager = RightTrimmerManager;
            }
            else
            {
                // In-between i stands right of opening i; its Left trimmer belongs to opening i.
                InBetweenTrimmers after = GetInBetweenTrimmers(openingIndex);
                if (after != null)
                {
                    result.RightTrimmerManager = after.Left;
                }
            }
            return result;
        }

        private static CustomJoinKingStudManager GetCustomKingManager(KingStudManagerWithCustomBlock king, Document doc, TotalFrame frame)
        {
            // A king without a custom king type gives no manager, so that side of the result stays
            // null.
            return king?.CustomKingType == null
                ? null
                : new CustomJoinKingStudManager(king, king.CustomKingType, doc, frame.GetCurrentLayerWidth(), frame.CommonWallFrameInfo.FrameV);
        }

        private InBetweenTrimmers GetInBetweenTrimmers(int index)
        {
            // An index beyond the list, for example when the join has fewer in-betweens than gaps,
            // gives null instead of throwing.
            if (OtherTrimmerManagers == null || index < 0 || index >= OtherTrimmerManagers.Count)
            {
                return null;
            }
            return OtherTrimmerManagers[index];
        }

        public List<SingleTrimmerStudManager> GetAllTrimmerManagers(bool includeJoinedOpeningMostLeftRightTrimmerManagers = true)
        {
            // The order is left end, then the in-betweens from left to right, then right end.
            var result = new List<SingleTrimmerStudManager>();
            if (includeJoinedOpeningMostLeftRightTrimmerManagers && LeftTrimmerManager != null)
            {
                result.Add(LeftTrimmerManager);
            }
            if (OtherTrimmerManagers != null)
            {
                foreach (InBetweenTrimmers inBetween in OtherTrimmerManagers.Where(x => x != null))
                {
                    // RotatedCenter counts as a trimmer too; null slots are skipped.
                    result.AddRange(new[] { inBetween.Left, inBetween.Middle, inBetween.Right, inBetween.RotatedCenter }.Where(x => x != null));
                }
            }
            if (includeJoinedOpeningMostLeftRightTrimmerManagers && RightTrimmerManager != null)
            {
                result.Add(RightTrimmerManager);
            }
            return result;
        }

        public List<VerticalFrameSegment> GetAllTrimmerStudSegments(bool includeJoinedOpeningMostLeftRightTrimmerManagers = true)
        {
            return GetAllTrimmerManagers(includeJoinedOpeningMostLeftRightTrimmerManagers).SelectMany(x => x.GetAllSegments()).ToList();
        }

        public List<VerticalFrameSegment> GetAllKingStudSegments()
        {
            var result = new List<VerticalFrameSegment>();
            if (LeftKingManager != null)
            {
                result.AddRange(LeftKingManager.GetAllSegments());
            }
            if (RightKingManager != null)
            {
                result.AddRange(RightKingManager.GetAllSegments());
            }
            return result;
        }

        /// <returns>Item1: the segment, Item2: the UID of the opening it stands at.</returns>
        public List<Tuple<VerticalFrameSegment, string>> GetAllKingSegmentsWithOpeningUid()
        {
            var result = new List<Tuple<VerticalFrameSegment, string>>();
            // These UIDs are null when the join is empty or the outer opening has no info.
            string leftUid = GetMostLeftOpening()?.OpeningInfo?.OpeningUID;
            string rightUid = GetMostRightOpening()?.OpeningInfo?.OpeningUID;
            if (LeftKingManager != null)
            {
                result.AddRange(LeftKingManager.GetAllSegments().Select(x => new Tuple<VerticalFrameSegment, string>(x, leftUid)));
            }
            if (RightKingManager != null)
            {
                result.AddRange(RightKingManager.GetAllSegments().Select(x => new Tuple<VerticalFrameSegment, string>(x, rightUid)));
            }
            return result;
        }

        /// <returns>Item1: the segment, Item2: the UID of the opening it stands at.</returns>
        public List<Tuple<VerticalFrameSegment, string>> GetAllTrimmerSegmentsWithOpeningUid(bool takeJoinedMiddleTrimmer = true)
        {
            var result = new List<Tuple<VerticalFrameSegment, string>>();
            string leftUid = GetMostLeftOpening()?.OpeningInfo?.OpeningUID;
            string rightUid = GetMostRightOpening()?.OpeningInfo?.OpeningUID;
            if (LeftTrimmerManager != null)
            {
                result.AddRange(LeftTrimmerManager.GetAllSegments().Select(x => new Tuple<VerticalFrameSegment, string>(x, leftUid)));
            }
            if (OtherTrimmerManagers != null)
            {
                foreach (InBetweenTrimmers inBetween in OtherTrimmerManagers.Where(x => x != null))
                {
                    var managers = new List<SingleTrimmerStudManager> { inBetween.Left, inBetween.Right };
                    // Without the middle trimmers, only the trimmers that face an opening are
                    // returned.
                    if (takeJoinedMiddleTrimmer)
                    {
                        managers.Add(inBetween.Middle);
                        managers.Add(inBetween.RotatedCenter);
                    }
                    foreach (SingleTrimmerStudManager manager in managers.Where(x => x != null))
                    {
                        // In-between segments carry their manager's own opening UID, not the UID
                        // of an outer opening.
                        result.AddRange(manager.GetAllSegments().Select(x => new Tuple<VerticalFrameSegment, string>(x, manager.AttachedToOpeningUid)));
                    }
                }
            }
            if (RightTrimmerManager != null)
            {
                result.AddRange(RightTrimmerManager.GetAllSegments().Select(x => new Tuple<VerticalFrameSegment, string>(x, rightUid)));
            }
            return result;
        }

        public List<VerticalFrameSegment> GetAllTopTrimmerSegments()
        {
            // A null list gives an empty result, so callers can always enumerate.
            return TopTrimmerManagers?.Where(x => x != null).SelectMany(x => x.GetAllSegments()).ToList() ?? new List<VerticalFrameSegment>();
        }

        public List<VerticalFrameSegment> GetAllBottomTrimmerSegments()
        {
            return BottomTrimmerManagers?.Where(x => x != null).SelectMany(x => x.GetAllSegments()).ToList() ?? new List<VerticalFrameSegment>();
        }

        public List<VerticalFrameSegment> GetAllTopCrippleSegments()
        {
            return TopCrippleManagers?.Where(x => x != null).SelectMany(x => x.GetAllSegments()).ToList() ?? new List<VerticalFrameSegment>();
        }

        public List<VerticalFrameSegment> GetAllBottomCrippleSegments()
        {
            return BottomCrippleManagers?.Where(x => x != null).SelectMany(x => x.GetAllSegments()).ToList() ?? new List<VerticalFrameSegment>();
        }

        public List<FamilyInstance> GetKingBeams(Document doc)
        {
            var result = new List<FamilyInstance>();
            if (LeftKingManager != null)
            {
                result.AddRange(LeftKingManager.GetAllBeams(doc));
            }
            if (RightKingManager != null)
            {
                result.AddRange(RightKingManager.GetAllBeams(doc));
            }
            return result;
        }

        public List<FamilyInstance> GetTrimerBeams(Document doc)
        {
            return GetAllTrimmerManagers().SelectMany(x => x.GetAllBeams(doc)).ToList();
        }

        public List<FamilyInstance> GetTopTrimerBeams(Document doc)
        {
            return TopTrimmerManagers?.Where(x => x != null).SelectMany(x => x.GetAllBeams(doc)).ToList() ?? new List<FamilyInstance>();
        }

        public List<FamilyInstance> GetBottomTrimerBeams(Document doc)
        {
            return BottomTrimmerManagers?.Where(x => x != null).SelectMany(x => x.GetAllBeams(doc)).ToList() ?? new List<FamilyInstance>();
        }

        public List<FamilyInstance> GetTopCrippleBeams(Document doc)
        {
            return TopCrippleManagers?.Where(x => x != null).SelectMany(x => x.GetAllBeams(doc)).ToList() ?? new List<FamilyInstance>();
        }

        public List<FamilyInstance> GetBottomCrippleBeams(Document doc)
        {
            return BottomCrippleManagers?.Where(x => x != null).SelectMany(x => x.GetAllBeams(doc)).ToList() ?? new List<FamilyInstance>();
        }

        /// <summary>
        /// By default the header braces are included with the headers.
        /// </summary>
        public List<FamilyInstance> GetHeaderBeams(Document doc, bool getHeaderBraceBeams = true)
        {
            return HeaderPool?.SharedSegments?.Where(x => x?.Header != null)
                       .SelectMany(x => x.Header.GetAllBeams(doc, getHeaderBraceBeams)).ToList()
                   ?? new List<FamilyInstance>();
        }

        public List<FamilyInstance> GetTopSupportHeaderBeams(Document doc, bool getHeaderBraceBeams = true)
        {
            return TopSupportPool?.SharedSegments?.Where(x => x?.Header != null)
                       .SelectMany(x => x.Header.GetAllBeams(doc, getHeaderBraceBeams)).ToList()
                   ?? new List<FamilyInstance>();
        }

        public List<FamilyInstance> GetSillBeams(Document doc, bool getHeaderBraceBeams = true)
        {
            return SillPool?.SharedSegments?.Where(x => x?.Sill != null)
                       .SelectMany(x => x.Sill.GetAllBeams(doc, getHeaderBraceBeams)).ToList()
                   ?? new List<FamilyInstance>();
        }

        /// <summary>
        /// Every member of the join; only the upright ones when asked, and without the kings and
        /// trimmers when they are excluded.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc, bool onlyVertical = false, bool excludeKingsTrimmers = false)
        {
            var result = new List<FamilyInstance>();
            if (!excludeKingsTrimmers)
            {
                result.AddRange(GetKingBeams(doc));
                result.AddRange(GetTrimerBeams(doc));
            }
            // The top and bottom trimmers and the cripples are always included, even when the
            // kings and trimmers are excluded.
            result.AddRange(GetTopTrimerBeams(doc));
            result.AddRange(GetBottomTrimerBeams(doc));
            result.AddRange(GetTopCrippleBeams(doc));
            result.AddRange(GetBottomCrippleBeams(doc));
            // The headers, top support headers and sills are left out when only upright members
            // are asked for.
            if (!onlyVertical)
            {
                result.AddRange(GetHeaderBeams(doc));
                result.AddRange(GetTopSupportHeaderBeams(doc));
                result.AddRange(GetSillBeams(doc));
            }
            // Nulls and repeated entries are dropped, because one member can be returned by more
            // than one manager.
            return result.Where(x => x != null).Distinct().ToList();
        }

        /// <summary>
        /// Reads the member sizes of every member of the join back from the document.
        /// </summary>
        public void RefreshB(Document doc)
        {
            // Every member group of the join is covered, the same groups that GetAllBeams
            // collects, including both outer trimmers.
            LeftKingManager?.RefreshB(doc);
            RightKingManager?.RefreshB(doc);
            GetAllTrimmerManagers().ForEach(x => x.RefreshB(doc));
            TopTrimmerManagers?.Where(x => x != null).ToList().ForEach(x => x.RefreshB(doc));
            BottomTrimmerManagers?.Where(x => x != null).ToList().ForEach(x => x.RefreshB(doc));
            TopCrippleManagers?.Where(x => x != null).ToList().ForEach(x => x.RefreshB(doc));
            BottomCrippleManagers?.Where(x => x != null).ToList().ForEach(x => x.RefreshB(doc));
            HeaderPool?.SharedSegments?.Where(x => x?.Header != null).ToList().ForEach(x => x.Header.RefreshB(doc));
            TopSupportPool?.SharedSegments?.Where(x => x?.Header != null).ToList().ForEach(x => x.Header.RefreshB(doc));
            SillPool?.SharedSegments?.Where(x => x?.Sill != null).ToList().ForEach(x => x.Sill.RefreshB(doc));
        }
    }
}
