using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical
{
    /// <summary>
    /// One stud added to a frame by the user: its settings, the group it was added with (studs
    /// added together share a GroupUid and are numbered within it) and the segment holding its
    /// beams.
    /// </summary>
    public class AdditionalVerticalCreateData
    {
        public string GroupUid { get; set; }

        public int NumberInGroup { get; set; }

        /// <summary>
        /// Set on the main element of a group when the whole group is to be deleted.
        /// </summary>
        public bool DeleteGroup { get; set; }

        public AdditionalVerticalInfo Settings { get; set; }

        public VerticalFrameSegment CreatedSegment { get; set; }

        /// <summary>
        /// The beams created for the stud (none before it is framed).
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            return CreatedSegment != null ? CreatedSegment.GetAllBeams(doc) : new List<FamilyInstance>();
        }
    }
}
