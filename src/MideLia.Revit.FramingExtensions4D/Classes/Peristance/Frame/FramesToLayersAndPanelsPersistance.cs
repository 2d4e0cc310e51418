using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Utilities.SerializationUtils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Peristance.Frame
{
    /// <summary>
    /// Writes a frame onto the element it frames: the frame's XML under its layer's key in the
    /// element's frame data, and the layer added to the list of framed layers. Frames of other
    /// layers stored on the element are kept.
    /// </summary>
    public class FramesToLayersAndPanelsPersistance
    {
        public void PersistOn(TotalFrame frame, Element element, HostObjectLayerForConfig layer)
        {
            if (frame == null || element == null || layer == null)
            {
                return;
            }
            Schema schema = WallFrameDataPerisistance.GetOrCreateSchema();
            Field field = schema.GetField(WallFrameDataPerisistance.FieldName);
            Entity entity = element.GetEntity(schema);
            IDictionary<string, string> dict = new Dictionary<string, string>();
            if (entity.IsValid())
            {
                dict = entity.Get<IDictionary<string, string>>(field) ?? dict;
            }
            else
            {
                entity = new Entity(schema);
            }

            frame.LayerInfo = layer;
            dict[layer.Key] = Serializer.SerializeXml(frame);
            LayerFramesInfo layersFramesInfo = dict.GetLayerFramesInfo();
            layersFramesInfo.Add(layer);
            TotalFrameUtils.SaveLayerFramesToStringMap(dict, layersFramesInfo);

            entity.Set(field, dict);
            element.SetEntity(entity);
        }
    }
}
