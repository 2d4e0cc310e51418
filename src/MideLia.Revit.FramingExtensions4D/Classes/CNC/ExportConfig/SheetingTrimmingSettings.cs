using System;
using System.Collections.Generic;
using System.Linq;

namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// The sheathing trimmings of a CNC export: one item a trimming kind, and how overlapping
    /// round holes are made.
    /// </summary>
    public class SheetingTrimmingSettings
    {
        /// <summary>
        /// XmlSerializer adds the items it reads to this list, so it starts empty; CreateDefault
        /// gives one item a kind.
        /// </summary>
        public List<SheetingTrimmingConfigItem> ConfigItems { get; set; } = new List<SheetingTrimmingConfigItem>();

        public RoundOvelappingHolesOperationType OvelerlappingRoundHolesCommandType { get; set; } = RoundOvelappingHolesOperationType.KB;

        /// <summary>
        /// One item (not performed) for every trimming kind.
        /// </summary>
        public static SheetingTrimmingSettings CreateDefault()
        {
            var result = new SheetingTrimmingSettings();
            foreach (SheetingTrimmingType type in Enum.GetValues(typeof(SheetingTrimmingType)))
            {
                result.ConfigItems.Add(new SheetingTrimmingConfigItem(type));
            }
            return result;
        }

        /// <summary>
        /// The item whose settings apply to the trimming curves of a category: the left item for
        /// the left and right sides, the bottom item for the bottom and top, and the inner areas,
        /// inside borders, round areas and inner bounds items for the inner loops, inner side loops,
        /// round loops and internal part curves. Null when the settings lack that item.
        /// </summary>
        public SheetingTrimmingConfigItem CombineCurvesForSide(TrimCategoryEnum category)
        {
            SheetingTrimmingType type;
            switch (category)
            {
                case TrimCategoryEnum.Left:
                case TrimCategoryEnum.Right:
                    type = SheetingTrimmingType.Left;
                    break;
                case TrimCategoryEnum.Bottom:
                case TrimCategoryEnum.Top:
                    type = SheetingTrimmingType.Bottom;
                    break;
                case TrimCategoryEnum.InnerSideLoop:
                    type = SheetingTrimmingType.InsideBorders;
                    break;
                case TrimCategoryEnum.InnerLoop:
                    type = SheetingTrimmingType.InnerAreas;
                    break;
                case TrimCategoryEnum.RoundLoop:
                    type = SheetingTrimmingType.RoundAreas;
                    break;
                default:
                    type = SheetingTrimmingType.InnerBounds;
                    break;
            }
            return ConfigItems.FirstOrDefault(x => x.TrimmingType == type);
        }
    }
}
