using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Frame.Layers;

namespace MideLia.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The shop drawing settings of assembly views: one item a kind of view (and, optionally, a
    /// kind of frame layer), and whether tags get leaders.
    /// </summary>
    public class AssemblyViewConfig
    {
        public bool TagWithLeaders { get; set; }

        public List<AssemblyViewConfigItem> Items { get; set; } = new List<AssemblyViewConfigItem>();

        /// <summary>
        /// The item for view: one made for its kind of view and its layer kind first, then one for
        /// its kind of view and every layer. Null when none applies.
        /// </summary>
        public AssemblyViewConfigItem GetViewParameters(View view)
        {
            if (view == null)
            {
                return null;
            }
            var viewType = AssemblyViewConfigItem.GetViewType(view);
            var candidates = Items.Where(x => x != null && x.ViewType == viewType).ToList();
            if (!candidates.Any())
            {
                return null;
            }
            var layerType = AssemblyViewConfigItem.GetLayerType(view);
            return candidates.FirstOrDefault(x => x.LayerType == layerType)
                   ?? candidates.FirstOrDefault(x => x.LayerType == FrameLayerType.INVALID);
        }
    }
}
