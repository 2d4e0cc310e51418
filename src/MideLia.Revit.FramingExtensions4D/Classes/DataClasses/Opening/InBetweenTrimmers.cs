using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The trimmers standing in the gap between two joined openings: the one against the left
    /// opening, the one against the right opening, one in the middle and one turned in the
    /// middle.
    /// </summary>
    public class InBetweenTrimmers
    {
        /// <summary>
        /// UID of the gap (the in-between of the join) the trimmers stand in.
        /// </summary>
        public string Uid { get; set; }

        public SingleTrimmerStudManager Left { get; set; }

        public SingleTrimmerStudManager Right { get; set; }

        public SingleTrimmerStudManager Middle { get; set; }

        public SingleTrimmerStudManager RotatedCenter { get; set; }

        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            return new[] { Left, Middle, Right, RotatedCenter }
                .Where(x => x != null)
                .SelectMany(x => x.GetAllBeams(doc))
                .ToList();
        }
    }
}
