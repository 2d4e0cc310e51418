using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority
{
    /// <summary>
    /// The order in which the kinds of things are dimensioned (every kind once, by default in the
    /// order of DimensionableItemType), and how notes are placed. The list is stored as
    /// PriorityItems, so a read list replaces the default one instead of adding to it.
    /// </summary>
    public class DimensionPriorities
    {
        [XmlIgnore]
        public List<DimensionPriorityItem> Priority { get; set; } =
            Enum.GetValues(typeof(DimensionableItemType)).Cast<DimensionableItemType>()
                .Select(x => new DimensionPriorityItem(x)).ToList();

        public DimensionPriorityItem[] PriorityItems
        {
            get { return Priority.ToArray(); }
            set { Priority = (value ?? new DimensionPriorityItem[0]).ToList(); }
        }

        public NotePositioningSettings NotePositioningSettings { get; set; } = new NotePositioningSettings();
    }
}
