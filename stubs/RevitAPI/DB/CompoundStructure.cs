// Stands in for the host's API (Autodesk.Revit.DB.CompoundStructure, CompoundStructureLayer, MaterialFunctionAssignment,
// ShellLayerType, WallLocationLine): the layers of a wall, floor or roof type, exterior first.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class CompoundStructure
    {
        private List<CompoundStructureLayer> _layers = new List<CompoundStructureLayer>();
        private int _exteriorShellLayers;
        private int _interiorShellLayers;

        private CompoundStructure()
        {
        }

        public static CompoundStructure CreateSimpleCompoundStructure(IList<CompoundStructureLayer> layers)
        {
            var structure = new CompoundStructure();
            structure.SetLayers(layers);
            return structure;
        }

        public static CompoundStructure CreateSingleLayerCompoundStructure(MaterialFunctionAssignment layerFunction, double width, ElementId materialId)
        {
            return CreateSimpleCompoundStructure(new List<CompoundStructureLayer> { new CompoundStructureLayer(width, layerFunction, materialId) });
        }

        internal CompoundStructure Copy()
        {
            return new CompoundStructure
            {
                _layers = _layers.Select(l => new CompoundStructureLayer(l)).ToList(),
                _exteriorShellLayers = _exteriorShellLayers,
                _interiorShellLayers = _interiorShellLayers,
            };
        }

        public int LayerCount => _layers.Count;

        public IList<CompoundStructureLayer> GetLayers()
        {
            return _layers.Select(l => new CompoundStructureLayer(l)).ToList();
        }

        /// <summary>
        /// Replaces the layers. The core is the run of layers from the first to the last structure layer
        /// (all layers when there is none); the layers outside it are the shells.
        /// </summary>
        public void SetLayers(IList<CompoundStructureLayer> layers)
        {
            _layers = layers.Select(l => new CompoundStructureLayer(l)).ToList();
            // This stub infers the core from the Structure layers, while Revit keeps the core
            // boundaries as shell-layer counts that do not depend on layer functions. For example,
            // [Finish1, Structure, Insulation, Structure, Finish2] gives one exterior shell, one
            // interior shell and a core of indexes 1 to 3. With no Structure layer both counts are
            // 0, so the last core index is LayerCount - 1, which is -1 when there are no layers.
            var structural = _layers.Select((l, i) => new { l, i }).Where(x => x.l.Function == MaterialFunctionAssignment.Structure).ToList();
            _exteriorShellLayers = structural.Count == 0 ? 0 : structural.First().i;
            _interiorShellLayers = structural.Count == 0 ? 0 : _layers.Count - 1 - structural.Last().i;
        }

        public double GetWidth()
        {
            return _layers.Sum(l => l.Width);
        }

        public int GetFirstCoreLayerIndex()
        {
            return _exteriorShellLayers;
        }

        public int GetLastCoreLayerIndex()
        {
            return _layers.Count - 1 - _interiorShellLayers;
        }

        /// <summary>Offset of the location line from the wall centre, positive towards the exterior.</summary>
        public double GetOffsetForLocationLine(WallLocationLine wallLocationLine)
        {
            var width = GetWidth();
            var exteriorCore = _layers.Take(GetFirstCoreLayerIndex()).Sum(l => l.Width);
            var interiorCore = _layers.Skip(GetLastCoreLayerIndex() + 1).Sum(l => l.Width);
            switch (wallLocationLine)
            {
                case WallLocationLine.FinishFaceExterior: return width / 2;
                case WallLocationLine.FinishFaceInterior: return -width / 2;
                case WallLocationLine.CoreExterior: return width / 2 - exteriorCore;
                case WallLocationLine.CoreInterior: return -width / 2 + interiorCore;
                case WallLocationLine.CoreCenterline: return (width / 2 - exteriorCore + (-width / 2 + interiorCore)) / 2;
                default: return 0;
            }
        }
    }

    public class CompoundStructureLayer
    {
        public CompoundStructureLayer(double width, MaterialFunctionAssignment function, ElementId materialId)
        {
            Width = width;
            Function = function;
            MaterialId = materialId;
        }

        public CompoundStructureLayer(CompoundStructureLayer other)
        {
            Width = other.Width;
            Function = other.Function;
            MaterialId = other.MaterialId;
        }

        public double Width { get; set; }
        public MaterialFunctionAssignment Function { get; set; }
        public ElementId MaterialId { get; set; } = ElementId.InvalidElementId;
    }

    public enum MaterialFunctionAssignment
    {
        None = 0,
        Structure = 1,
        Substrate = 2,
        Insulation = 3,
        Finish1 = 4,
        Finish2 = 5,
        Membrane = 100,
        StructuralDeck = 200,
    }

    public enum ShellLayerType
    {
        Exterior = 0,
        Interior = 1,
    }

    public enum WallLocationLine
    {
        WallCenterline = 0,
        CoreCenterline = 1,
        FinishFaceExterior = 2,
        FinishFaceInterior = 3,
        CoreExterior = 4,
        CoreInterior = 5,
    }
}
