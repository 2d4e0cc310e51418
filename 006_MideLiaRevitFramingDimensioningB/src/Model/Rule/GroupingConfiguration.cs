using System.Collections.Generic;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// The ids of the dimension groups ticked for a tab in the rule editor
    /// (MeasureDetailsViewModel); they are saved with the configuration, and the measuring
    /// reads none of them.
    /// </summary>
    public class GroupingConfiguration
    {
        public GroupingConfiguration()
        {
            GroupIds = new List<string>();
        }

        public List<string> GroupIds { get; set; }
    }
}
