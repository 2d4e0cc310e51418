using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Framing;

namespace MideLia.CncWood.Utils
{
    /// <summary>
    /// What a framing member is for the CNC export, read from its usage the way the framing
    /// writes it (BeamAutoParameterFiller). Usable as extensions on the member element.
    /// </summary>
    public static class TotalFrameHelperUtils
    {
        /// <summary>
        /// True for plates and the like (usage containing plate, brace, bridging, rim joist,
        /// girder or board, or a girder by its structural usage); false for a missing element.
        /// </summary>
        public static bool IsPlateByContains(this Element element)
        {
            return element != null && BeamAutoParameterFiller.IsPlateByContains(element);
        }

        /// <summary>
        /// True for studs (usage containing stud) and for members without a usage; false for a
        /// missing element.
        /// </summary>
        public static bool IsStudByContainsOrEmptyUsage(this Element element)
        {
            return element != null && BeamAutoParameterFiller.IsStudByContainsOrEmptyUsage(element);
        }
    }
}
