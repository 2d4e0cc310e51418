using Autodesk.Revit.DB;

namespace MideLia.CompoundStructureExtensions.Classes
{
    /// <summary>
    /// One layer of a host's compound structure with where it lies: its index (0 is the exterior
    /// face), whether it lies on the exterior side of the core, and for walls the distance from
    /// the exterior face to the layer's middle and the curve along that middle.
    /// </summary>
    public class CompoundStructureLayerInfo
    {
        public CompoundStructureLayerInfo(HostObject host, CompoundStructure structure, int layerIndex)
        {
            Host = host;
            LayerIndex = layerIndex;
            var layers = structure.GetLayers();
            Layer = layers[layerIndex];
            IsCore = layerIndex >= structure.GetFirstCoreLayerIndex() && layerIndex <= structure.GetLastCoreLayerIndex();
            IsExteriorFromCore = layerIndex < structure.GetFirstCoreLayerIndex();
            var before = 0.0;
            for (var i = 0; i < layerIndex; i++)
                before += layers[i].Width;
            DistanceFromExternalToCenter = before + Layer.Width / 2.0;
            TotalWidth = structure.GetWidth();
            CenterCurve = CalculateCenterCurve(structure);
        }

        public HostObject Host { get; }

        /// <summary>Index of the layer in the structure, counted from the exterior face.</summary>
        public int LayerIndex { get; }

        /// <summary>The layer's number as the host's structure dialog shows it: counted from 1 at the exterior face.</summary>
        public int LayerIndexByLayer => LayerIndex + 1;

        public CompoundStructureLayer Layer { get; }

        public bool IsCore { get; }

        /// <summary>True for the layers between the exterior face and the core.</summary>
        public bool IsExteriorFromCore { get; }

        /// <summary>Distance from the exterior face of the host to the middle of this layer.</summary>
        public double DistanceFromExternalToCenter { get; }

        /// <summary>Width of the whole structure.</summary>
        public double TotalWidth { get; }

        /// <summary>
        /// For walls, the wall's location curve moved to the middle of this layer (the location
        /// curve lies where the wall's location line says); null for other hosts.
        /// </summary>
        public Curve CenterCurve { get; }

        /// <summary>
        /// True for a layer with no thickness (a membrane), which no frame can be made in.
        /// </summary>
        public bool IsVirtualLayer()
        {
            return Layer == null || Layer.Width <= 1e-9;
        }

        private Curve CalculateCenterCurve(CompoundStructure structure)
        {
            var wall = Host as Wall;
            var location = wall?.Location as LocationCurve;
            if (location == null)
                return null;
            // Orientation points to the exterior; the exterior face lies half the width out from
            // the wall's centre, and the location line lies off the centre as the wall says.
            var offset = TotalWidth / 2.0 - DistanceFromExternalToCenter
                         - Utilities.HostObjectProfileUtilities.GetLocationLineOffset(wall, structure);
            return location.Curve.CreateTransformed(Transform.CreateTranslation(wall.Orientation.Normalize() * offset));
        }
    }
}
