namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// Settings shared by all tabs of a rule: the dimension style (by name, since element ids
    /// differ between projects) and whether the lines of the rule's elements are joined into one.
    /// </summary>
    public class CommonMeasureDetails
    {
        public CommonMeasureDetails()
        {
            JoinMeasures = true;
            DimensionTypeName = string.Empty;
            DimensionTypeId = -1;
        }

        public bool JoinMeasures { get; set; }

        public string DimensionTypeName { get; set; }

        /// <summary>
        /// Id of the dimension type in the current project; refreshed from the name when a
        /// configuration is loaded, -1 when the project has no such type.
        /// </summary>
        public int DimensionTypeId { get; set; }
    }
}
