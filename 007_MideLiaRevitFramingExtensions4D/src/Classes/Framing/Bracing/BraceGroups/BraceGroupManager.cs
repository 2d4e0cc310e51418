using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    /// <summary>
    /// The brace groups of a frame with the default settings new groups are placed by.
    /// </summary>
    public class BraceGroupManager
    {
        public BraceGroupSettings Settings { get; set; }

        public List<BraceGroup> Groups { get; set; }

        /// <summary>
        /// Leaves Settings null (a frame fills it from its configuration); Groups starts empty.
        /// </summary>
        public BraceGroupManager()
        {
            Groups = new List<BraceGroup>();
        }

        public BraceGroupManager(BraceGroupSettings settings) : this()
        {
            Settings = settings;
        }

        /// <summary>
        /// The beams of all groups.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            var beams = new List<FamilyInstance>();
            if (Groups == null)
            {
                return beams;
            }

            foreach (BraceGroup group in Groups)
            {
                if (group != null)
                {
                    beams.AddRange(group.GetAllBeams(doc));
                }
            }

            return beams;
        }

        public void RefreshB(Document doc)
        {
            if (Groups == null)
            {
                return;
            }

            foreach (BraceGroup group in Groups)
            {
                group?.RefreshB(doc);
            }
        }
    }
}
