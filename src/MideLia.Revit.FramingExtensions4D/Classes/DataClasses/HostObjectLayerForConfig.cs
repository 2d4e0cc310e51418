using System;
using Autodesk.Revit.DB;
using MideLia.CompoundStructureExtensions.Classes;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The layer of a host a frame is made in, named the way the configuration and the stored
    /// frame data name it: by the host's type and the layer's index in the type's structure. Two
    /// of them are equal when they name the same layer of the same type, so the key can be used
    /// to find and remove the stored frames of a layer.
    /// </summary>
    public class HostObjectLayerForConfig
    {
        public HostObjectLayerForConfig(Document doc, CompoundStructureLayerInfo mainLayer)
        {
            MainLayer = mainLayer;
            ElementId typeId = mainLayer?.Host?.GetTypeId();
            Element type = typeId == null || doc == null ? null : doc.GetElement(typeId);
            HostTypeUid = type?.UniqueId ?? string.Empty;
        }

        /// <summary>The layer of the host the frame is made in.</summary>
        public CompoundStructureLayerInfo MainLayer { get; }

        /// <summary>UniqueId of the host's type (empty when the type is not found).</summary>
        public string HostTypeUid { get; }

        public bool IsExteriorFromCore => MainLayer != null && MainLayer.IsExteriorFromCore;

        /// <summary>The key the layer is stored under: the type's UniqueId and the layer's index.</summary>
        public string Key => HostTypeUid + ":" + (MainLayer?.LayerIndex ?? -1);

        /// <summary>Width of the layer; 0 when there is none.</summary>
        public double GetCurrentLayerWidth()
        {
            return MainLayer?.Layer?.Width ?? 0;
        }

        public override bool Equals(object obj)
        {
            var other = obj as HostObjectLayerForConfig;
            return other != null && string.Equals(Key, other.Key, StringComparison.Ordinal);
        }

        public override int GetHashCode()
        {
            return Key.GetHashCode();
        }

        public override string ToString()
        {
            return Key;
        }
    }
}
