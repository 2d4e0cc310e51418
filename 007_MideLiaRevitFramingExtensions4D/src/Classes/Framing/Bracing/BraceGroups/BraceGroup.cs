using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    /// <summary>
    /// A group of braces placed together (for example the braces over a header) with the settings
    /// they were placed by. It is stored as XML on the beam it belongs to.
    /// </summary>
    public class BraceGroup
    {
        public BraceGroupSettings Settings { get; set; }

        public List<DiagonalFrameSegment> Items { get; set; } = new List<DiagonalFrameSegment>();

        /// <summary>
        /// The beams of all braces of the group; a brace that throws is skipped.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            var beams = new List<FamilyInstance>();
            if (Items == null)
            {
                return beams;
            }

            foreach (DiagonalFrameSegment item in Items)
            {
                try
                {
                    beams.AddRange(item.GetAllBeams(doc));
                }
                catch
                {
                    // the brace's beams are gone; the others are still collected
                }
            }

            return beams;
        }

        /// <summary>
        /// Reads the beam elements of all braces again from the document.
        /// </summary>
        public void RefreshB(Document doc)
        {
            if (Items == null)
            {
                return;
            }

            foreach (DiagonalFrameSegment item in Items)
            {
                try
                {
                    item.ProfileCurve.RefreshB(doc);
                }
                catch
                {
                    // a brace that throws is skipped; the rest are still refreshed
                }
            }
        }
    }
}
