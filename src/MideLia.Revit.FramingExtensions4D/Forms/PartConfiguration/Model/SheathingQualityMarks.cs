/*
 * Holds three quality texts for sheathing, each defaulting to empty, and maps them to fixed
 * parameter names.
 */
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using System.Collections.Generic;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public class SheathingQualityMarks : UiGroupCaption
    {
        public string VisualInternalQuality { get; set; } = string.Empty;
        public string VisualExternalQuality { get; set; } = string.Empty;
        public string GrainDirection { get; set; } = string.Empty;

        /// <summary>
        /// Returns a new dictionary on each call, keyed by the three fixed parameter names. Values
        /// pass through unchanged, so an empty or null property appears as such.
        /// </summary>
        public Dictionary<string, string> GetParameterNameAndValues()
        {
            return new Dictionary<string, string>()
            {
                { "FM_CLT_Visual Q_Int",VisualInternalQuality},
                { "FM_CLT_Visual Q_Ext",VisualExternalQuality},
                { "FM_CLT_Grain Dir",GrainDirection}
            };
        }
    }
}
