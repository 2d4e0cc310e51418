using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.CompoundStructureExtensions.Classes;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// An element that is framed: a wall, floor or roof, or a part made from one. The part (or the
    /// host itself) carries the frames; the host object it comes from gives the frame directions.
    /// </summary>
    public class FramingHost
    {
        private FrameVectors _fv;

        public FramingHost(Element frameHost)
        {
            DirectFrameHost = frameHost ?? throw new ArgumentNullException(nameof(frameHost));
            ParentHost = GetParentHost(frameHost);
        }

        /// <summary>
        /// The element the frames are stored on (the part for a framed part).
        /// </summary>
        public Element DirectFrameHost { get; }

        /// <summary>
        /// The wall, floor or roof framed (for a part, the host object it was made from).
        /// </summary>
        public HostObject ParentHost { get; }

        public Document Document => DirectFrameHost.Document;

        public string UniqueId => DirectFrameHost.UniqueId;

        /// <summary>
        /// The frame directions on the host object.
        /// </summary>
        public FrameVectors Fv => _fv ?? (_fv = new FrameVectors((Element)ParentHost ?? DirectFrameHost));

        /// <summary>
        /// The kind of frame the host takes: a floor or ceiling a floor frame, a roof a roof frame,
        /// any other host a wall frame.
        /// </summary>
        public FrameHostType FrameHostType => ParentHost is Floor || ParentHost is Ceiling ? FrameHostType.FloorFrame
            : ParentHost is RoofBase ? FrameHostType.RoofFrame : FrameHostType.WallFrame;

        public bool IsPart()
        {
            return DirectFrameHost is Part;
        }

        /// <summary>
        /// The frames stored on the framed element, one a framed layer (empty when none).
        /// </summary>
        public List<TotalFrame> GetTotalFramesFromElement()
        {
            return TotalFrameUtils.GetTotalFramesFromElement(DirectFrameHost) ?? new List<TotalFrame>();
        }

        public bool HasFrameInfo()
        {
            return GetTotalFramesFromElement().Any();
        }

        /// <summary>
        /// The host's profile in the given layer, on the layer's face when asked.
        /// </summary>
        public HostObjectProfileInLayer GetFrameHostsProfileInLayer(CompoundStructureLayerInfo layer,
            bool? useCurrentLayerAsProfileFace, OffsetInfo offsetInfo = null)
        {
            return HostObjectProfileInLayerUtils.GetFrameHostsProfileInLayer(DirectFrameHost, layer, useCurrentLayerAsProfileFace, offsetInfo);
        }

        /// <summary>
        /// True for a floor or roof whose shape was edited point by point (so it is not planar)
        /// while its frame lies level.
        /// </summary>
        public bool IsSlabShapeEditedAndFrameHorizontally()
        {
            SlabShapeEditor editor = null;
            if (ParentHost is Floor floor)
            {
                editor = floor.SlabShapeEditor;
            }
            else if (ParentHost is RoofBase roof)
            {
                editor = roof.SlabShapeEditor;
            }
            if (editor == null || !editor.IsEnabled)
            {
                return false;
            }
            XYZ normal = Fv.Normal;
            return normal != null && normal.Normalize().CrossProduct(XYZ.BasisZ).GetLength() < 1e-9;
        }

        private static HostObject GetParentHost(Element element)
        {
            if (element is HostObject hostObject)
            {
                return hostObject;
            }
            if (element is Part part)
            {
                foreach (LinkElementId source in part.GetSourceElementIds())
                {
                    Element sourceElement = element.Document.GetElement(source.HostElementId);
                    HostObject sourceHost = GetParentHost(sourceElement);
                    if (sourceHost != null)
                    {
                        return sourceHost;
                    }
                }
            }
            return null;
        }
    }
}
