using System.Collections.Generic;
using System.Linq;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Frame.FrameElements.Opening;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Lengthen
{
    /// <summary>
    /// At an outer end of a joined opening without kings the sill runs over the outer trimmers
    /// that stand on it (the ones not reaching down to the bottom plate), so the cripple zone under
    /// the sill reaches under them too.
    /// </summary>
    public class LengthenCrippleZoneSpecialCaseJoinedOpening
    {
        private readonly WallFramingManager _frameManager;
        private readonly bool _lengthenLeft;
        private readonly bool _lengthenRight;
        private readonly CustomTrimmerType _leftTrimmerType;
        private readonly CustomTrimmerType _rightTrimmerType;

        public LengthenCrippleZoneSpecialCaseJoinedOpening(WallFramingManager frameManager, bool lengthenLeft,
            bool lengthenRight, CustomTrimmerType leftTrimmerType, CustomTrimmerType rightTrimmerType)
        {
            _frameManager = frameManager;
            _lengthenLeft = lengthenLeft;
            _lengthenRight = lengthenRight;
            _leftTrimmerType = leftTrimmerType;
            _rightTrimmerType = rightTrimmerType;
        }

        /// <summary>
        /// The sill's cripple zone (running left to right) lengthened at each end that is an outer
        /// end without kings by the width of the outer trimmers standing on the sill there.
        /// </summary>
        public Line LengthenSillCrippleZone(Line cripplesZone)
        {
            double left = _lengthenLeft ? GetWidthOverSill(_leftTrimmerType?.GetSide(true)) : 0;
            double right = _lengthenRight ? GetWidthOverSill(_rightTrimmerType?.GetSide(false)) : 0;
            if (left <= 0 && right <= 0)
            {
                return cripplesZone;
            }
            return cripplesZone.LengthenLine(left, right);
        }

        /// <summary>
        /// Width of the trimmer items next to the opening, taken outward up to the first one that
        /// stands on the bottom plate.
        /// </summary>
        private double GetWidthOverSill(CustomTrimmerConnection connection)
        {
            var items = connection?.Definition?.Items;
            if (items == null)
            {
                return 0;
            }
            Document doc = _frameManager.FrameHost.Document;
            double layerWidth = _frameManager.Frame.GetCurrentLayerWidth();
            double width = 0;
            foreach (var item in items.Where(x => x?.JoinItemDefinition != null && x.JoinItemDefinition.Count > 0))
            {
                if (StartsAtBottomPlate(item.JoinItemDefinition.TrimmerData.TrimmerType))
                {
                    break;
                }
                width += item.GetItemSideWidth(doc, layerWidth);
            }
            return width;
        }

        private static bool StartsAtBottomPlate(TrimmerType type)
        {
            return type == TrimmerType.BottomFrameToHeader || type == TrimmerType.BottomFrameToSill
                   || type == TrimmerType.BottomFrameToTopFrame || type == TrimmerType.BottomFrameToTopSupportHeader;
        }
    }
}
