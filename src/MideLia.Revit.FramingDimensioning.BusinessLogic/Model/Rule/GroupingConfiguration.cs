using System.Collections.Generic;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// The ids of the dimension groups of a tab (MeasureDetails.Grouping), saved with the
    /// configuration; no window ticks them (no group is defined) and the measuring reads none of
    /// them.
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
