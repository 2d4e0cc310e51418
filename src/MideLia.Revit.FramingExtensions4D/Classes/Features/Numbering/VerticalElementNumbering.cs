using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Features.Numbering
{
    /// <summary>
    /// Numbers the vertical members of a frame in their order along it: every beam of the vertical
    /// segments (studs, T-join studs, opening studs, kings, additional studs), sorted from the
    /// frame's start to its end, gets its position, 1, 2, 3, ..., in the "#Siding_Number"
    /// parameter, the number the noggings carry as their row number. The opening numbering that
    /// runs later (MostInsideOpeningElementsNumbering) overwrites it on the opening members.
    /// </summary>
    public class VerticalElementNumbering
    {
        /// <summary>
        /// A beam listed by two segments keeps the first number. Failures are swallowed, leaving
        /// the numbering partly applied.
        /// </summary>
        public void SortVerticalElements(TotalFrame frame, Document doc)
        {
            if (frame == null || doc == null)
            {
                return;
            }
            try
            {
                var segments = frame.GetVerticalSegmentsSortedFromStart(doc, null, true, true, false, true, false, true);
                var numbered = new HashSet<ElementId>();
                var number = 1;
                foreach (var segment in segments)
                {
                    foreach (var beam in segment.GetAllBeams(doc))
                    {
                        if (beam == null || !numbered.Add(beam.Id))
                        {
                            continue;
                        }
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SIDING_NUMBER, number);
                        number++;
                    }
                }
            }
            catch
            {
            }
        }
    }
}
