using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.View;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    /// <summary>
    /// How one sheathing layer is laid out: whether the first sheet of a row is kept whole,
    /// whether sheets are also split vertically, and the profiles placed along the horizontal and
    /// vertical sheet joints. The offered profiles and the visibility of the options are filled
    /// from the open document after reading and are not stored.
    /// </summary>
    public class SheathingLayout : UiGroupCaption
    {
        public bool CompleateFirstSheet { get; set; }

        public bool SplitVertically { get; set; }

        public SerializedType HorizontalDivisionProfile { get; set; } = new SerializedType();

        public SerializedType VerticalDivisionProfile { get; set; } = new SerializedType();

        [XmlIgnore]
        public bool CompleateFirstSheetVisible { get; set; }

        [XmlIgnore]
        public bool VerticalSplitOptionsVisible { get; set; }

        [XmlIgnore]
        public List<SerializedType> AvailableDivisionProfiles { get; set; } = new List<SerializedType>();

        /// <summary>
        /// Refreshes the family and type names of both division profiles from doc; a profile
        /// whose UID is not in doc keeps its stored names.
        /// </summary>
        public void UpdateTypeInfo(Document doc)
        {
            if (doc == null)
            {
                return;
            }
            HorizontalDivisionProfile?.UpdateTypeInfo(doc);
            VerticalDivisionProfile?.UpdateTypeInfo(doc);
        }
    }
}
