/*
 * Holds the brace groups of a frame and the settings that BraceGroupUpdater falls back to for a
 * group without its own. Beams are collected and refreshed group by group; a null list or a null
 * group is skipped.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    /// <summary>
    /// The brace groups of a frame, with the settings new groups are placed after.
    /// </summary>
    public class BraceGroupManager
    {
        /// <summary>
        /// Leaves Settings null, so a group without its own settings gets the updater's default
        /// symbol for both types.
        /// </summary>
        public BraceGroupManager()
        {
        }

        public BraceGroupManager(BraceGroupSettings settings)
        {
            Settings = settings;
        }

        public BraceGroupSettings Settings { get; set; }

        public List<BraceGroup> Groups { get; set; } = new List<BraceGroup>();

        /// <summary>The beams of every group, group after group.</summary>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            var result = new List<FamilyInstance>();
            if (Groups == null)
            {
                return result;
            }
            foreach (BraceGroup group in Groups)
            {
                if (group != null)
                {
                    // Beams come in group order, then brace order; a brace that fails adds
                    // nothing.
                    result.AddRange(group.GetAllBeams(doc));
                }
            }
            return result;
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
