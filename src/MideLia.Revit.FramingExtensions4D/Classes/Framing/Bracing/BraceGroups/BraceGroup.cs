using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    /// <summary>
    /// A group of braces placed together (e.g. the braces over a header) with the settings they
    /// were placed after. It is stored as XML on a framing beam, so it keeps public settable
    /// members and a parameterless constructor.
    /// </summary>
    public class BraceGroup
    {
        public BraceGroupSettings Settings { get; set; }

        public List<DiagonalFrameSegment> Items { get; set; } = new List<DiagonalFrameSegment>();

        /// <summary>The beams of every brace; a brace that fails is skipped.</summary>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            var result = new List<FamilyInstance>();
            if (Items == null)
            {
                return result;
            }
            foreach (DiagonalFrameSegment item in Items)
            {
                try
                {
                    result.AddRange(item.GetAllBeams(doc));
                }
                catch
                {
                    // a brace whose beams cannot be read adds none
                }
            }
            return result;
        }

        /// <summary>Re-reads the beams of every brace from the document; a brace that fails is skipped.</summary>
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
                    // a brace that cannot be refreshed keeps what it had
                }
            }
        }
    }
}
