using System;
using Autodesk.Revit.DB;
using MideLia.CompoundStructureExtensions.Classes;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;

namespace MideLia.Revit.FramingExtensions4D.Frame.Layers
{
    /// <summary>
    /// Tells whether two descriptions name the same layer of a compound structure: the same
    /// position, function, material and width.
    /// </summary>
    public static class LayerComparer
    {
        private const double WidthTolerance = 1e-9;

        public static bool IsEqual(Document doc, CompoundStructureLayerInfo first, CompoundStructureLayerInfo second)
        {
            if (first == null || second == null)
                return false;
            if (ReferenceEquals(first, second))
                return true;
            if (first.LayerIndex != second.LayerIndex)
                return false;
            if (first.Layer == null || second.Layer == null)
                return first.Layer == second.Layer;
            return first.Layer.Function == second.Layer.Function
                   && first.Layer.MaterialId == second.Layer.MaterialId
                   && Math.Abs(first.Layer.Width - second.Layer.Width) <= WidthTolerance;
        }

        /// <summary>
        /// A frame's layer against a layer of a host: the frame's main layer compared as above.
        /// </summary>
        public static bool IsEqual(Document doc, HostObjectLayerForConfig frameLayer, CompoundStructureLayerInfo layer)
        {
            return IsEqual(doc, frameLayer?.MainLayer, layer);
        }

        /// <summary>
        /// A stored layer row against a layer of the host: same number (1-based), same function
        /// and same material name.
        /// </summary>
        public static bool IsEqual(Document doc, IHostObjectLayerInfo stored, CompoundStructureLayerInfo layer)
        {
            if (stored == null || layer?.Layer == null)
                return false;
            return stored.Number == layer.LayerIndexByLayer
                   && string.Equals(stored.Function, layer.Layer.Function.ToString(), StringComparison.Ordinal)
                   && string.Equals(stored.Material ?? string.Empty, GetMaterialName(doc, layer.Layer.MaterialId), StringComparison.Ordinal);
        }

        /// <summary>
        /// Name of the layer's material; empty when the layer has none.
        /// </summary>
        public static string GetMaterialName(Document doc, ElementId materialId)
        {
            if (doc == null || materialId == null || materialId == ElementId.InvalidElementId)
                return string.Empty;
            return doc.GetElement(materialId)?.Name ?? string.Empty;
        }
    }
}
