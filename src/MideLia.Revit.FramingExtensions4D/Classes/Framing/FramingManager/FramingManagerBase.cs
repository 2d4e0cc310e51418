using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.Extentions.Calculate.Intersections;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.CompoundStructureExtensions.Classes;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingManager
{
    /// <summary>
    /// What every framing manager works on: the framed host, the framed layer, the frame stored for
    /// that layer, the host's profile in the layer (with its plane) and the host's level.
    /// </summary>
    public abstract class FramingManagerBase
    {
        private HostObjectProfileInLayer _frameHostProfile;

        private Level _frameHostLevel;

        protected FramingManagerBase(FramingHost frameHost, CompoundStructureLayerInfo layer)
        {
            FrameHost = frameHost;
            FrameLayer = layer;
        }

        public FramingHost FrameHost { get; }

        /// <summary>
        /// The compound structure layer framed.
        /// </summary>
        public CompoundStructureLayerInfo FrameLayer { get; }

        /// <summary>
        /// The frame of the layer, set by the derived manager.
        /// </summary>
        public TotalFrame Frame { get; set; }

        /// <summary>
        /// The frame as it is being built: plate and stud widths, directions and the top centre.
        /// </summary>
        public FrameInfo TmpFrame { get; set; }

        /// <summary>
        /// While true the top centre point keeps its value whatever is assigned to it.
        /// </summary>
        public bool ProfileTopCenterPointIsLocked { get; set; }

        /// <summary>
        /// The host's profile in the framed layer, taken once (on the layer's face when the frame's
        /// settings ask for it, moved by the frame's offsets).
        /// </summary>
        public HostObjectProfileInLayer FrameHostProfile
        {
            get
            {
                if (_frameHostProfile == null)
                {
                    bool? useCurrentLayer = Frame?.CommonWallFrameInfo?.ToolsSettings?.FrameLayersByCurrentLayerProfile;
                    _frameHostProfile = FrameHost.GetFrameHostsProfileInLayer(FrameLayer, useCurrentLayer, Frame?.GetOffsetInfo());
                }
                return _frameHostProfile;
            }
            set { _frameHostProfile = value; }
        }

        /// <summary>
        /// The plane the frame lies in (the plane of the host's profile).
        /// </summary>
        public FrameDatumPlane DatumPlane => FrameHostProfile.ProfilePlane;

        /// <summary>
        /// Width of the framed layer.
        /// </summary>
        public double CurrentLayerWidth => FrameHostProfile.GetCurrentLayerWidth();

        /// <summary>
        /// The level of the framed host; the framing members are placed on it.
        /// </summary>
        public Level FrameHostLevel
        {
            get
            {
                if (_frameHostLevel == null)
                {
                    Element host = (Element)FrameHost.ParentHost ?? FrameHost.DirectFrameHost;
                    _frameHostLevel = FrameHost.Document.GetElement(host.LevelId) as Level;
                }
                return _frameHostLevel;
            }
        }
    
        /// <summary>
        /// The boxes the frame's openings take in the framed layer (with their real height and
        /// width), each tagged with its opening.
        /// </summary>
        public List<OrientedXYZBox> GetBoxes()
        {
            var boxes = new List<OrientedXYZBox>();
            var fv = Frame?.CommonWallFrameInfo?.FrameV;
            if (fv == null)
            {
                return boxes;
            }
            foreach (FrameOpening opening in Frame.FrameOpenings ?? new List<FrameOpening>())
            {
                OrientedXYZBox box = opening?.GetOpeningBox(Frame, FrameHost.Document, fv.LeftToRight, CurrentLayerWidth,
                    fv.Normal, fv.BottomToTop, true, true, true);
                if (box == null)
                {
                    continue;
                }
                box.OpeningUID = opening.OpeningInfo?.OpeningUID;
                boxes.Add(box);
            }
            return boxes;
        }
    }
}
