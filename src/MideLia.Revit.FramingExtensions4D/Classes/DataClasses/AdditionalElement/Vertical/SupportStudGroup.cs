using System.Collections.Generic;
using System.Linq;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical
{
    /// <summary>
    /// The support studs added together (sharing a GroupUid), with the group's base stud: the one
    /// numbered first.
    /// </summary>
    public class SupportStudGroup
    {
        public SupportStudGroup(AdditionalVerticalAdditionalStudCreateData baseStud, IEnumerable<AdditionalVerticalAdditionalStudCreateData> studs)
        {
            BaseStud = baseStud;
            Studs = studs?.ToList() ?? new List<AdditionalVerticalAdditionalStudCreateData>();
        }

        public AdditionalVerticalAdditionalStudCreateData BaseStud { get; }

        public List<AdditionalVerticalAdditionalStudCreateData> Studs { get; }
    }
}
