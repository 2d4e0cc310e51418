using System.Collections.Generic;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// The dimension groups (ids of the groups offered in the rule editor) whose lines the
    /// measurements of a tab are joined into; an empty list keeps the tab's lines on their own.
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
