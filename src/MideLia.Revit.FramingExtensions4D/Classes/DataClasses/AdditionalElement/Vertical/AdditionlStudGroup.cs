using System.Collections.Generic;
using System.Linq;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical
{
    /// <summary>
    /// The studs added together (sharing a GroupUid), with the group's start: the one numbered
    /// first.
    /// </summary>
    public class AdditionlStudGroup
    {
        public AdditionlStudGroup(AdditionalVerticalCreateData start, IEnumerable<AdditionalVerticalCreateData> studs)
        {
            Start = start;
            Studs = studs?.ToList() ?? new List<AdditionalVerticalCreateData>();
        }

        public AdditionalVerticalCreateData Start { get; }

        public List<AdditionalVerticalCreateData> Studs { get; }
    }
}
