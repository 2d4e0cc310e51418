using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.Extentions.Calculate.Intersections;
using MideLia.Revit.FramingExtensions4D.Classes.Bounding;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator
{
    /// <summary>
    /// The zones of a frame where common studs may not be placed (openings, wall ends, T joins,
    /// ridges, gaps) and the boxes of the elements standing in the frame, worked out once per
    /// framing pass and handed to the stud creators and updaters.
    /// </summary>
    public class FrameBoxes
    {
        /// <summary>Boxes studs must keep out of.</summary>
        public List<OrientedXYZBox> ProtectionBoxes { get; set; } = new List<OrientedXYZBox>();

        /// <summary>The openings' boxes (real width and height) among the protection boxes.</summary>
        public List<OrientedXYZBox> OpeningBoxes { get; set; } = new List<OrientedXYZBox>();

        /// <summary>Boxes of the elements (openings' members, inserts) standing in the frame.</summary>
        public List<OrientedBoundingBoxFromElements> OpeningBoxesFromElements { get; set; } =
            new List<OrientedBoundingBoxFromElements>();

        /// <summary>The boxes of every zone, for a framing update.</summary>
        public static FrameBoxes GetBoxes(WallFramingManager frameManager)
        {
            List<OrientedXYZBox> gaps = new List<OrientedXYZBox>();
            try
            {
                if (frameManager.FrameHost.ParentHost is Wall wall)
                {
                    gaps = OrientedXyzBoxUtils.GetTJoinBoxes(frameManager.FrameHost.Document, wall,
                        frameManager.Frame.TJoinsManger, frameManager.Frame, frameManager.CurrentLayerWidth).FindAll(x => x.IsGap);
                }
            }
            catch
            {
            }
            return GetBoxesForStudCreationBoxes(frameManager, gaps);
        }

        /// <summary>
        /// The boxes for creating the common studs: the openings (with the protection bounds
        /// set by GetRealOpeningBoxesAndSetProtectionBounds when it ran), the wall ends, the T
        /// joins, the ridges and the given gap boxes between plates.
        /// </summary>
        public static FrameBoxes GetBoxesForStudCreationBoxes(WallFramingManager frameManager, List<OrientedXYZBox> gapBoxes)
        {
            var result = new FrameBoxes();
            if (frameManager?.Frame == null)
            {
                return result;
            }
            TotalFrame frame = frameManager.Frame;
            Document doc = frameManager.FrameHost.Document;

            result.OpeningBoxes = frameManager.ProtectionBounds != null && frameManager.ProtectionBounds.Any()
                ? new List<OrientedXYZBox>(frameManager.ProtectionBounds)
                : GetOpeningBoxesOf(frameManager, true, true);
            result.ProtectionBoxes.AddRange(result.OpeningBoxes);

            if (frameManager.FrameHost.ParentHost is Wall wall)
            {
                try
                {
                    result.ProtectionBoxes.AddRange(OrientedXyzBoxUtils.GetWallEndBoxes(doc, wall, frame.SideSegments, frame, frameManager.FrameHostProfile));
                }
                catch
                {
                }
                try
                {
                    result.ProtectionBoxes.AddRange(OrientedXyzBoxUtils.GetTJoinBoxes(doc, wall, frame.TJoinsManger, frame, frameManager.CurrentLayerWidth)
                        .FindAll(x => !x.IsGap));
                }
                catch
                {
                }
            }

            try
            {
                var fv = frame.CommonWallFrameInfo.FrameV;
                result.ProtectionBoxes.AddRange(OrientedXyzBoxUtils.GetRidgeBoxes(doc, frame.TopProfileNodes,
                    frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), fv.Normal, frameManager.FrameHost));
            }
            catch
            {
            }

            if (gapBoxes != null)
            {
                result.ProtectionBoxes.AddRange(gapBoxes.Where(x => x != null));
            }

            result.OpeningBoxesFromElements = GetOpeningBoxesFromElements(frameManager);
            return result;
        }

        /// <summary>
        /// The openings' boxes with their real width and height, tagged with their opening. They
        /// are kept on the manager as its protection bounds for the later stud passes.
        /// </summary>
        public static List<OrientedXYZBox> GetRealOpeningBoxesAndSetProtectionBounds(WallFramingManager frameManager)
        {
            var boxes = GetOpeningBoxesOf(frameManager, true, true);
            if (frameManager != null)
            {
                frameManager.ProtectionBounds = new ProtectionZones(boxes);
            }
            return boxes;
        }

        /// <summary>
        /// The given real boxes plus a box for every opening that has none among them (an opening
        /// whose real size could not be taken keeps its nominal box).
        /// </summary>
        public static List<OrientedXYZBox> GetOpeningBoxes(WallFramingManager frameManager, List<OrientedXYZBox> realOpeningBoxes)
        {
            var result = new List<OrientedXYZBox>(realOpeningBoxes ?? new List<OrientedXYZBox>());
            var covered = new HashSet<string>(result.Where(x => x?.OpeningUID != null).Select(x => x.OpeningUID));
            foreach (var box in GetOpeningBoxesOf(frameManager, false, false))
            {
                if (box.OpeningUID == null || !covered.Contains(box.OpeningUID))
                {
                    result.Add(box);
                }
            }
            return result;
        }

        /// <summary>Boxes of the elements standing in the frame (empty when they cannot be taken).</summary>
        public static List<OrientedBoundingBoxFromElements> GetOpeningBoxesFromElements(WallFramingManager frameManager)
        {
            try
            {
                return OrientedXyzBoxUtils.GetBoxesFromElements(frameManager.Frame, frameManager.FrameHost.Document,
                    frameManager.CurrentLayerWidth) ?? new List<OrientedBoundingBoxFromElements>();
            }
            catch
            {
                return new List<OrientedBoundingBoxFromElements>();
            }
        }

        /// <summary>
        /// The openings' nominal boxes (no real height or width worked out). The boxes of the
        /// openings that already carry framing members are also returned in withElements.
        /// </summary>
        public static List<OrientedXYZBox> GetOpeningBoxesNoHeightWidth(WallFramingManager frameManager, out List<OrientedXYZBox> withElements)
        {
            withElements = new List<OrientedXYZBox>();
            var result = new List<OrientedXYZBox>();
            foreach (var pair in GetOpeningBoxPairs(frameManager, false, false))
            {
                result.Add(pair.Item2);
                if (HasMembers(pair.Item1, frameManager.FrameHost.Document))
                {
                    withElements.Add(pair.Item2);
                }
            }
            return result;
        }

        /// <summary>
        /// Real-height boxes for the openings among the given boxes (all openings when none are
        /// given); anyCripple tells whether one of the frame's openings has cripple studs.
        /// </summary>
        public static List<OrientedXYZBox> GetOpeningBoxesRealHeight(WallFramingManager frameManager, List<OrientedXYZBox> boxes, out bool anyCripple)
        {
            anyCripple = false;
            var wanted = boxes != null && boxes.Any()
                ? new HashSet<string>(boxes.Where(x => x?.OpeningUID != null).Select(x => x.OpeningUID))
                : null;
            var result = new List<OrientedXYZBox>();
            foreach (var pair in GetOpeningBoxPairs(frameManager, true, false))
            {
                if (HasCripples(pair.Item1))
                {
                    anyCripple = true;
                }
                if (wanted == null || wanted.Contains(pair.Item2.OpeningUID ?? ""))
                {
                    result.Add(pair.Item2);
                }
            }
            return result;
        }

        private static List<OrientedXYZBox> GetOpeningBoxesOf(WallFramingManager frameManager, bool realHeight, bool realWidth) =>
            GetOpeningBoxPairs(frameManager, realHeight, realWidth).Select(x => x.Item2).ToList();

        private static List<Tuple<FrameOpening, OrientedXYZBox>> GetOpeningBoxPairs(WallFramingManager frameManager, bool realHeight, bool realWidth)
        {
            var result = new List<Tuple<FrameOpening, OrientedXYZBox>>();
            TotalFrame frame = frameManager?.Frame;
            var fv = frame?.CommonWallFrameInfo?.FrameV;
            if (fv == null || frame.FrameOpenings == null)
            {
                return result;
            }
            foreach (FrameOpening opening in frame.FrameOpenings)
            {
                if (opening == null)
                {
                    continue;
                }
                try
                {
                    OrientedXYZBox box = opening.GetOpeningBox(frame, frameManager.FrameHost.Document, fv.LeftToRight,
                        frameManager.CurrentLayerWidth, fv.Normal, fv.BottomToTop, realHeight, realWidth, true);
                    if (box != null)
                    {
                        box.OpeningUID = opening.OpeningInfo?.OpeningUID;
                        result.Add(new Tuple<FrameOpening, OrientedXYZBox>(opening, box));
                    }
                }
                catch
                {
                }
            }
            return result;
        }

        private static bool HasMembers(FrameOpening opening, Document doc)
        {
            try
            {
                return opening.GetLeftKingAndTrimmers(doc).Any() || opening.GetRightKingAndTrimmers(doc).Any();
            }
            catch
            {
                return false;
            }
        }

        private static bool HasCripples(FrameOpening opening)
        {
            try
            {
                return (opening.TopCrippleStudsManager?.LeftStuds?.Segments?.Any() ?? false)
                       || (opening.BottomCrippleStudsManager?.LeftStuds?.Segments?.Any() ?? false);
            }
            catch
            {
                return false;
            }
        }
    }
}
