using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock
{
    /// <summary>
    /// The stud blocks added to a frame by the user.
    /// </summary>
    public class AdditionalVerticalBlocksManager
    {
        public List<AdditionalVerticalBlock> Blocks { get; set; } = new List<AdditionalVerticalBlock>();

        /// <summary>
        /// The beams of all blocks.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            return (Blocks ?? new List<AdditionalVerticalBlock>()).Where(x => x != null).SelectMany(x => x.GetAllBeams(doc)).ToList();
        }
    }
}
