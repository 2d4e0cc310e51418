using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.CompoundStructureExtensions.Classes;

namespace MideLia.CompoundStructureExtensions.Utilities
{
    /// <summary>The layers of a host's compound structure and the curve along its core.</summary>
    public static class HostObjectProfileUtilities
    {
        /// <summary>The compound structure of the host's type, or null (e.g. curtain walls).</summary>
        public static CompoundStructure GetCompoundStructure(Element host)
        {
            var type = host?.Document.GetElement(host.GetTypeId()) as HostObjAttributes;
            return type?.GetCompoundStructure();
        }

        /// <summary>Every layer of the host, exterior first; empty when it has no compound structure.</summary>
        public static List<CompoundStructureLayerInfo> GetAllLayers(this Element host)
        {
            var result = new List<CompoundStructureLayerInfo>();
            var hostObject = host as HostObject;
            var structure = GetCompoundStructure(host);
            if (hostObject == null || structure == null)
                return result;
            for (var i = 0; i < structure.LayerCount; i++)
                result.Add(new CompoundStructureLayerInfo(hostObject, structure, i));
            return result;
        }

        /// <summary>
        /// A core layer of the host: with preferStructural, the core's structure layer when it has
        /// one; otherwise (or when it has none) the core layer nearest the exterior, or nearest the
        /// interior when asked. Null when the host has no core.
        /// </summary>
        public static CompoundStructureLayerInfo GetCoreLayer(this HostObject host, bool preferStructural, bool fromInterior = false)
        {
            var core = GetAllLayers(host).FindAll(x => x.IsCore);
            if (core.Count == 0)
                return null;
            if (preferStructural)
            {
                var structural = core.Find(x => x.Layer?.Function == MaterialFunctionAssignment.Structure);
                if (structural != null)
                    return structural;
            }
            return fromInterior ? core[core.Count - 1] : core[0];
        }

        /// <summary>
        /// How far the wall's location line (its WALL_KEY_REF_PARAM: centre, a core face or a
        /// finish face) lies from the wall's centre towards the exterior.
        /// </summary>
        public static double GetLocationLineOffset(Wall wall, CompoundStructure structure)
        {
            var locationLine = wall.get_Parameter(BuiltInParameter.WALL_KEY_REF_PARAM)?.AsInteger() ?? 0;
            return structure.GetOffsetForLocationLine((WallLocationLine)locationLine);
        }

        /// <summary>
        /// The wall's location curve moved to the middle of its core; distanceFromReferenceLine
        /// tells how far the core's middle lies from the location curve towards the exterior
        /// (negative towards the interior). Null for hosts that are not walls or have no structure.
        /// </summary>
        public static Curve GetCoreLayerCurve(HostObject host, out double distanceFromReferenceLine)
        {
            distanceFromReferenceLine = 0;
            var wall = host as Wall;
            var location = wall?.Location as LocationCurve;
            var structure = GetCompoundStructure(host);
            if (location == null || structure == null)
                return null;
            var layers = structure.GetLayers();
            var first = structure.GetFirstCoreLayerIndex();
            var last = structure.GetLastCoreLayerIndex();
            var toCoreStart = 0.0;
            for (var i = 0; i < first; i++)
                toCoreStart += layers[i].Width;
            var coreWidth = 0.0;
            for (var i = first; i <= last && i < layers.Count; i++)
                coreWidth += layers[i].Width;
            var fromExteriorToCoreMiddle = toCoreStart + coreWidth / 2.0;
            distanceFromReferenceLine = structure.GetWidth() / 2.0 - fromExteriorToCoreMiddle - GetLocationLineOffset(wall, structure);
            return location.Curve.CreateTransformed(Transform.CreateTranslation(wall.Orientation.Normalize() * distanceFromReferenceLine));
        }
    }
}
