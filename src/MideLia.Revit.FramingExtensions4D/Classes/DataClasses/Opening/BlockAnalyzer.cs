using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// Measures a block of members defined by a custom connection (e.g. the kings or trimmers
    /// beside an opening) across the frame: the items side by side, each with the spacing before
    /// it. Members whose depth is taken by layer use the width of the frame's layer.
    /// </summary>
    public class BlockAnalyzer
    {
        private readonly CustomConnectionBase _connection;
        private readonly Document _doc;
        private readonly double _layerWidth;

        public BlockAnalyzer(CustomConnectionBase connection, TotalFrame frame, Document doc)
        {
            _connection = connection;
            _doc = doc;
            try
            {
                _layerWidth = frame != null ? frame.GetCurrentLayerWidth() : 0;
            }
            catch
            {
                _layerWidth = 0;
            }
        }

        /// <summary>
        /// The width of the whole block (0 when the connection places no members). Without
        /// includeFirstSpacing the spacing before the first placed item is left out.
        /// </summary>
        public double GetBlockWidth(bool includeFirstSpacing)
        {
            var items = _connection?.Definition?.Items?.Where(x => x?.JoinItemDefinition != null && x.JoinItemDefinition.Count > 0).ToList();
            if (items == null || items.Count == 0)
            {
                return 0;
            }
            double width = items.Sum(x => x.GetItemSideWidth(_doc, _layerWidth));
            if (!includeFirstSpacing)
            {
                width -= items[0].JoinItemDefinition.Spacing;
            }
            return width;
        }

        /// <summary>
        /// The number of members the block places.
        /// </summary>
        public int GetMemberCount()
        {
            return _connection?.Definition?.GetTotalBeamCount() ?? 0;
        }
    }
}
