using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// Base of framing data that carries free-form settings by key (e.g. the segments of a frame).
    /// The settings live only in memory: an untyped dictionary is not stored with the frame.
    /// </summary>
    [Serializable]
    public class AdditionalSettingsBase : IAdditionalSettings
    {
        [XmlIgnore]
        public Dictionary<string, object> AdditionalSettings { get; set; }
    }
}
