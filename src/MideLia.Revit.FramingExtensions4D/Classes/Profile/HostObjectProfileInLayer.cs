using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.CompoundStructureExtensions.Classes;
using MideLia.CompoundStructureExtensions.Utilities;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace MideLia.Revit.FramingExtensions4D.Classes.Profile
{
    /// <summary>
    /// The profile of a frame host (a wall, or a part of one) in one layer of its compound
    /// structure: the outline curves on the frame's datum plane, with and without the openings,
    /// and the layer they were taken in. NeededLayer is the layer asked for; it may belong to
    /// another host (a T-connecting wall is asked for the layer of the wall being framed), so
    /// GetCurrentLayer() finds the matching layer of this host.
    /// </summary>
    public class HostObjectProfileInLayer : IHostObjectProfile
    {
        private const double WidthTolerance = 1e-6;

        private CompoundStructureLayerInfo _currentLayer;

        public HostObjectProfileInLayer(FramingHost host, CompoundStructureLayerInfo neededLayer,
            FrameDatumPlane profilePlane, CurveArray profile, CurveArray profileWithOpenings)
        {
            Host = host;
            NeededLayer = neededLayer;
            ProfilePlane = profilePlane;
            Profile = profile ?? new CurveArray();
            ProfileWithOpenings = profileWithOpenings ?? Profile;
        }

        public FramingHost Host { get; }

        /// <summary>The layer the profile was asked for (null: the host's core).</summary>
        public CompoundStructureLayerInfo NeededLayer { get; }

        public FrameDatumPlane ProfilePlane { get; }

        /// <summary>Profile curves without openings.</summary>
        public CurveArray Profile { get; }

        public CurveArray ProfileWithOpenings { get; set; }

        /// <summary>The first curve of ProfileWithOpenings, or null when it is empty.</summary>
        public Curve ProfileCurve
        {
            get
            {
                if (ProfileWithOpenings == null)
                {
                    return null;
                }
                foreach (Curve curve in ProfileWithOpenings)
                {
                    return curve;
                }
                return null;
            }
        }

        /// <summary>The curve along the middle of the current layer (null for hosts that are not walls).</summary>
        public Curve GetCurrentLayerCurve()
        {
            return GetCurrentLayer()?.CenterCurve;
        }

        /// <summary>Width of the current layer; 0 when the host has no compound structure.</summary>
        public double GetCurrentLayerWidth()
        {
            CompoundStructureLayerInfo layer = GetCurrentLayer();
            return layer?.Layer != null ? layer.Layer.Width : 0;
        }

        /// <summary>
        /// The layers of the host's compound structure, exterior first. A part has no structure of
        /// its own: with fromParentHost (or when the direct host has none) the layers are those of
        /// the host the part was made from.
        /// </summary>
        public List<CompoundStructureLayerInfo> GetAllLayers(bool fromParentHost = false)
        {
            if (Host == null)
            {
                return new List<CompoundStructureLayerInfo>();
            }
            List<CompoundStructureLayerInfo> layers = fromParentHost || Host.DirectFrameHost == null
                ? new List<CompoundStructureLayerInfo>()
                : Host.DirectFrameHost.GetAllLayers();
            if (layers.Count == 0 && Host.ParentHost != null)
            {
                layers = Host.ParentHost.GetAllLayers();
            }
            return layers;
        }

        /// <summary>
        /// This host's layer that matches NeededLayer: the same layer when NeededLayer belongs to
        /// this host; otherwise the layer with the same function, material and width (the one at
        /// the same index first); the first core layer when nothing matches or no layer was asked
        /// for. Null when the host has no compound structure.
        /// </summary>
        public CompoundStructureLayerInfo GetCurrentLayer()
        {
            if (_currentLayer != null)
            {
                return _currentLayer;
            }
            List<CompoundStructureLayerInfo> layers = GetAllLayers(true);
            if (layers.Count == 0)
            {
                return null;
            }
            CompoundStructureLayerInfo found = null;
            if (NeededLayer != null)
            {
                ElementId neededHostId = NeededLayer.Host?.Id;
                ElementId ownHostId = layers[0].Host?.Id;
                if (neededHostId != null && ownHostId != null && neededHostId.Equals(ownHostId)
                    && NeededLayer.LayerIndex < layers.Count)
                {
                    found = layers[NeededLayer.LayerIndex];
                }
                else
                {
                    found = layers
                        .Where(IsLike)
                        .OrderBy(x => Math.Abs(x.LayerIndex - NeededLayer.LayerIndex))
                        .FirstOrDefault();
                }
            }
            _currentLayer = found ?? layers.FirstOrDefault(x => x.IsCore) ?? layers[0];
            return _currentLayer;
        }

        private bool IsLike(CompoundStructureLayerInfo layer)
        {
            CompoundStructureLayer needed = NeededLayer.Layer;
            CompoundStructureLayer own = layer.Layer;
            if (needed == null || own == null)
            {
                return false;
            }
            return needed.Function == own.Function
                   && Equals(needed.MaterialId, own.MaterialId)
                   && Math.Abs(needed.Width - own.Width) < WidthTolerance;
        }
    }
}
