using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock
{
    /// <summary>
    /// A block of studs added to a frame by the user, with the segment holding its beams.
    /// </summary>
    public class AdditionalVerticalBlock
    {
        public VerticalFrameSegment CreatedSegment { get; set; }

        /// <summary>
        /// The settings the block was placed with (its stud block among them).
        /// </summary>
        public AdditionalVerticalBlockSettings Settings { get; set; }

        /// <summary>
        /// The beams created for the block (none before it is framed).
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            return CreatedSegment != null ? CreatedSegment.GetAllBeams(doc) : new List<FamilyInstance>();
        }
    }
}
