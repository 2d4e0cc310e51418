using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.WorkShop;
using MideLia.Revit.FramingExtensions4D.Frame.Layers;

namespace MideLia.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// Tells whether an element is a member of the current layer's frames of the given hosts:
    /// the frames listed for each host, narrowed, when the view's settings name a kind of frame
    /// layer, to the frames of that kind. The members are read once, from the view's document.
    /// </summary>
    public class FilterOnlyCurrentLayerElementsMultiHost
    {
        private readonly HashSet<int> _memberIds = new HashSet<int>();

        public FilterOnlyCurrentLayerElementsMultiHost(List<WallAndFrames> hostWithFrames, View v, AssemblyViewConfigItem viewConfig)
        {
            if (hostWithFrames == null || v == null)
            {
                return;
            }
            var layerType = viewConfig?.LayerType ?? FrameLayerType.INVALID;
            foreach (var hostWithFrame in hostWithFrames.Where(x => x != null))
            {
                foreach (var frame in hostWithFrame.Frames.Where(x => x != null))
                {
                    if (layerType != FrameLayerType.INVALID && !IsOfLayerType(frame, layerType))
                    {
                        continue;
                    }
                    try
                    {
                        frame.GetAllFrameBeams(v.Document).ForEach(x => _memberIds.Add(x.Id.IntegerValue));
                    }
                    catch
                    {
                    }
                }
            }
        }

        public bool Passes(Element element)
        {
            return element != null && _memberIds.Contains(element.Id.IntegerValue);
        }

        private static bool IsOfLayerType(TotalFrame frame, FrameLayerType layerType)
        {
            try
            {
                return AssemblyViewConfigItem.ToFrameLayerType(frame.GetConfigurationType()) == layerType;
            }
            catch
            {
                return false;
            }
        }
    }
}
