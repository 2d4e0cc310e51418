using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    /// <summary>
    /// A member type placed a number of times (e.g. the top trimmers of a row). Layers that place
    /// studs on both sides of an opening keep the count of the right side apart.
    /// </summary>
    public class SerializedTypeByDepthAndCount : SerializedTypeByDepth
    {
        /// <summary>
        /// Name of the stud count row of a layer: group + this + layer number.
        /// </summary>
        public const string StudCountRuleKey = "ruleTrimmerStudCount";

        public SerializedTypeByDepthAndCount()
        {
        }

        public SerializedTypeByDepthAndCount(string typeFamilyName, string typeName, string typeUID, double width, double depth,
            bool rotate180, bool isDepthDefinedByExternalSources, int studCount)
            : base(typeFamilyName, typeName, typeUID, width, depth, rotate180, isDepthDefinedByExternalSources)
        {
            StudCount = studCount;
            StudCountRight = studCount;
        }

        public int StudCount { get; set; } = 1;

        public int StudCountRight { get; set; } = 1;

        /// <summary>
        /// No studs of this layer are placed (used for a side that gets its trimmers elsewhere).
        /// </summary>
        public void NullifyBeamCount()
        {
            StudCount = 0;
            StudCountRight = 0;
        }

        /// <summary>
        /// Reads the type rows and then the stud count row, when there is one.
        /// </summary>
        public override void UpdateFromRuleParameters(ObservableCollectionEx<RuleParameterExtended> ruleParameters, string groupName, int index, Document doc)
        {
            base.UpdateFromRuleParameters(ruleParameters, groupName, index, doc);
            try
            {
                StudCount = ruleParameters.UpdateInt(groupName + StudCountRuleKey + index, StudCount);
            }
            catch
            {
                // Without a count row the count stays.
            }
        }
    }
}
