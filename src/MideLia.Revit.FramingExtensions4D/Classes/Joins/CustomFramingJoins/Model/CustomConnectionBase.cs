using System.Linq;
using System.Xml.Serialization;
using MideLia.Utilities.SerializationUtils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    /// <summary>
    /// A custom join as a frame's configuration holds it: the stored definition, and the data the
    /// editor shows beside it.
    /// </summary>
    public class CustomConnectionBase
    {
        /// <summary>
        /// Name of a join made from a single type (no configuration chosen).
        /// </summary>
        public const string EmptyConfigurationName = "Empty";

        public CustomConnectionBaseBase Definition { get; set; } = new CustomConnectionBaseBase();

        [XmlIgnore]
        public CustomConnectionUiData UiData { get; set; } = new CustomConnectionUiData();

        /// <summary>
        /// Makes the join place no members (every item's count becomes 0).
        /// </summary>
        public void NullifyBeamCount()
        {
            if (Definition?.Items == null)
            {
                return;
            }
            foreach (var item in Definition.Items.Where(x => x?.JoinItemDefinition != null))
            {
                item.JoinItemDefinition.Count = 0;
            }
        }

        /// <summary>
        /// True when the join places members (an item with a count and a type).
        /// </summary>
        public bool HasDefinedBeams()
        {
            return Definition?.Items?.Any(x => x?.JoinItemDefinition?.Count > 0 && x.TypeDefinition != null) == true;
        }

        /// <summary>
        /// The spacing of the first item that places members (0 when none does).
        /// </summary>
        public double GetFirstItemSpacing()
        {
            return Definition?.Items?.FirstOrDefault(x => x?.JoinItemDefinition?.Count > 0)?.JoinItemDefinition.Spacing ?? 0;
        }

        /// <summary>
        /// A deep copy made through the join's XML form (the editor data is not copied).
        /// </summary>
        public CustomConnectionBase CloneXML()
        {
            var clone = Serializer.CloneObjectByXmlSerialization(this);
            clone.UiData = new CustomConnectionUiData { Identity = UiData?.Identity };
            return clone;
        }
    }
}
