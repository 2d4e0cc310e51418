using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.CompoundStructureExtensions.Utilities;
using MideLia.ElementUtils;
using MideLia.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Frame.Layers;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;

namespace MideLia.Revit.FramingExtensions4D.Classes.Assemblies
{
    /// <summary>
    /// Finds a host's parts by the framing configuration of the layers they were made from.
    /// </summary>
    public static class AssemblyPartsByConfigUtilities
    {
        /// <summary>
        /// The host's sheathing and paneling layers (layers whose linked configuration is a
        /// sheathing kind or has a sheathing configuration assigned), each with the parts made of
        /// it. A part knows its layer by its "layer index" (1-based). With includeDividedParts the
        /// parts divided from those parts are listed too, at every depth; without it parts that
        /// were divided already are left out. Layers without parts are left out.
        /// </summary>
        public static List<LayerWithLayerLinkInfoAndParts> GetSheathingPartsWithLinkInfo(FramingHost frameHost, bool includeDividedParts)
        {
            var result = new List<LayerWithLayerLinkInfoAndParts>();
            var host = frameHost?.ParentHost;
            if (host == null)
            {
                return result;
            }
            var doc = host.Document;
            var linkInfo = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(host.GetHostObjectType());
            if (linkInfo == null)
            {
                return result;
            }
            var hostParts = PartUtils.GetAssociatedParts(doc, host.Id, includeDividedParts, false)
                .Select(doc.GetElement).OfType<Part>().ToList();

            foreach (var layer in host.GetAllLayers())
            {
                var layerConfig = linkInfo.FindInConfig(doc, layer);
                if (layerConfig == null || !(layerConfig.FramingLayerType.IsSheathing() || layerConfig.HasSheathingConfigAssigned()))
                {
                    continue;
                }
                var parts = hostParts.Where(x => GetLayerIndex(x) == layer.LayerIndexByLayer).ToList();
                if (includeDividedParts)
                {
                    parts = parts.SelectMany(x => WithDividedParts(x, 0)).ToList();
                }
                if (parts.Any())
                {
                    result.Add(new LayerWithLayerLinkInfoAndParts(new CompoundStructureLayerWithLinkInfo(layer, layerConfig), parts));
                }
            }
            return result;
        }

        private static int GetLayerIndex(Part part)
        {
            var parameter = part.get_Parameter(BuiltInParameter.DPART_LAYER_INDEX);
            return parameter != null && parameter.HasValue ? parameter.AsInteger() : -1;
        }

        private static IEnumerable<Part> WithDividedParts(Part part, int depth)
        {
            yield return part;
            if (depth > 32)
            {
                yield break;
            }
            var children = PartUtils.GetAssociatedParts(part.Document, part.Id, true, false)
                .Select(part.Document.GetElement).OfType<Part>();
            foreach (var child in children)
            {
                foreach (var descendant in WithDividedParts(child, depth + 1))
                {
                    yield return descendant;
                }
            }
        }
    }
}
