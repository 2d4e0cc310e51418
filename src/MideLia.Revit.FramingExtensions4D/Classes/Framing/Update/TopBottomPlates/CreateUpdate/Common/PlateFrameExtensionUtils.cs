using System;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common
{
    /// <summary>
    /// Figures of a frame's top and bottom plates from its plate blocks: how many plates, how
    /// many rows, how high they stack, and the flange of the plate the studs meet.
    /// </summary>
    public static class PlateFrameExtensionUtils
    {
        public static int GetTopPlateCount(TotalFrame frame)
        {
            return GetBlock(GetTopPlateSettings(frame))?.Definition?.GetTotalBeamCount() ?? 0;
        }

        public static int GetBottomPlateCount(TotalFrame frame)
        {
            return GetBlock(GetBottomPlateSettings(frame))?.Definition?.GetTotalBeamCount() ?? 0;
        }

        /// <summary>
        /// The rows of top plates: the block's items that place plates.
        /// </summary>
        public static int GetTopPlateRowCount(TotalFrame frame)
        {
            return GetBlock(GetTopPlateSettings(frame))?.Definition?.Items?
                .Count(x => x?.JoinItemDefinition != null && x.JoinItemDefinition.Count > 0) ?? 0;
        }

        /// <summary>
        /// The height of the frame's top plates: each row's spacing and its plates' thickness.
        /// </summary>
        public static double GetTop_Plate_h(TotalFrame frame)
        {
            return GetStackHeight(GetBlock(GetTopPlateSettings(frame)));
        }

        /// <summary>
        /// How far from a member's end other members are searched for when the ends are cut: the
        /// higher of the top and bottom plate stacks.
        /// </summary>
        public static double GetCutOnEndsSearchDistance(TotalFrame frame)
        {
            return Math.Max(GetStackHeight(GetBlock(GetTopPlateSettings(frame))),
                GetStackHeight(GetBlock(GetBottomPlateSettings(frame))));
        }

        /// <summary>
        /// The flange of the lowest top plate, the one the studs meet (0 for plates without
        /// flanges): of the placed plates, or of the configured type when asked or none is placed.
        /// </summary>
        public static double GetLastConnectableElementFlangeTopPlate(TotalFrame frame, Document doc, bool fromConfiguration = false)
        {
            if (!fromConfiguration && doc != null)
            {
                FamilyInstance lowest = frame.GetAllTopPlateBeams(doc, false)
                    .Where(x => x?.GetLocationCurveCurve() != null)
                    .OrderBy(x => x.GetLocationCurveCurve().Evaluate(0.5, true).DotProduct(frame.CommonWallFrameInfo.FrameV.BottomToTop))
                    .FirstOrDefault();
                if (lowest != null)
                {
                    return FramingBeamUtils.GetBf(lowest);
                }
            }
            return GetLastItemFlange(GetBlock(GetTopPlateSettings(frame)), frame, doc);
        }

        /// <summary>
        /// The flange of the highest bottom plate, the one the studs stand on.
        /// </summary>
        public static double GetLastConnectableElementFlangeBottomPlate(TotalFrame frame, Document doc, bool fromConfiguration = false)
        {
            if (!fromConfiguration && doc != null)
            {
                FamilyInstance highest = frame.GetAllBottomPlateBeams(doc, false)
                    .Where(x => x?.GetLocationCurveCurve() != null)
                    .OrderByDescending(x => x.GetLocationCurveCurve().Evaluate(0.5, true).DotProduct(frame.CommonWallFrameInfo.FrameV.BottomToTop))
                    .FirstOrDefault();
                if (highest != null)
                {
                    return FramingBeamUtils.GetBf(highest);
                }
            }
            return GetLastItemFlange(GetBlock(GetBottomPlateSettings(frame)), frame, doc);
        }

        private static PlateSettings GetTopPlateSettings(TotalFrame frame)
        {
            return frame?.GetDefaultFrameInfo()?.TopPlateSettings;
        }

        private static PlateSettings GetBottomPlateSettings(TotalFrame frame)
        {
            return frame?.GetDefaultFrameInfo()?.BottomPlateSettings;
        }

        private static CustomConnectionBase GetBlock(PlateSettings settings)
        {
            return settings?.Block;
        }

        private static double GetStackHeight(CustomConnectionBase block)
        {
            if (block?.Definition?.Items == null)
            {
                return 0;
            }
            return block.Definition.Items
                .Where(x => x?.JoinItemDefinition != null && x.JoinItemDefinition.Count > 0)
                .Sum(x => x.JoinItemDefinition.Spacing + x.JoinItemDefinition.Count
                          * (x.JoinItemDefinition.Rotate90 ? x.TypeDefinition?.Depth ?? 0 : x.TypeDefinition?.Width ?? 0));
        }

        private static double GetLastItemFlange(CustomConnectionBase block, TotalFrame frame, Document doc)
        {
            CustomJoinItemWithType last = block?.Definition?.Items?
                .LastOrDefault(x => x?.JoinItemDefinition != null && x.JoinItemDefinition.Count > 0 && x.TypeDefinition != null);
            if (last == null || doc == null)
            {
                return 0;
            }
            FamilySymbol symbol = last.TypeDefinition.GetSymbol(doc, frame.GetCurrentLayerWidth());
            return symbol == null ? 0 : FramingBeamUtils.GetBf(symbol);
        }
    }
}
