/*
 * Holds the mark texts for sheathing parts and turns them, together with a frame layer type, into
 * a stud-mark parameter object. The defaults describe generic sheathing with mark SH. The two
 * configuration names start empty and are passed along as extra keyed data.
 */
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using MideLia.Revit.FramingExtensions4D.Frame.Layers;
using System.Collections.Generic;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public class SheathingMarks : UiGroupCaption
    {
        /// <summary>
        /// Builds a new object on each call. The layer type's description fills both the layer
        /// field and the host-link type field. The host string is read from global state at call
        /// time, so it reflects the current tool rather than the time the marks were set. The
        /// configuration type is always wood.
        /// </summary>
        public StudMarkParameters ToStudMarkParameters(FrameLayerType flt)
        {
            return new StudMarkParameters()
            {
                FramingMember = FramingMember,
                FramingMemberDescription = FramingMemberDescription,
                FramingMemberType = FramingMemberType,
                FramingMemberMark = FramingMemberMark,
                Framing = GLOBAL_STATE.GetToolFrameHostString(),
                FramingLayer = flt.GetDescription(),
                FrameHostLinkFramingType = flt.GetDescription(),
                ConfigurationType = ConfigurationType.Wood,
                AdditionalData = new Dictionary<string, string>()
                {
                    { "Part Detail Configuration", SmartDetailConfiguration },
                    { "Framing Configuration", FramingConfiguration }
                }
            };
        }

        public string FramingMember { get; set; } = "Framing Sheathing";
        public string FramingMemberDescription { get; set; } = "Sheathing";
        public string FramingMemberType { get; set; } = "Sheathing";
        public string FramingMemberMark { get; set; } = "SH";
        public string FramingConfiguration { get; set; } = "";
        public string SmartDetailConfiguration { get; set; } = "";
    }
}
