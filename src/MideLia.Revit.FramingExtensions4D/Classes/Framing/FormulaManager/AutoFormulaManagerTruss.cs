using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FormulaManager
{
    /// <summary>
    /// The end formulas of a truss member: its ends are fitted to the members of the same truss
    /// (the members of the assembly it belongs to, or of the document when it is in none).
    /// </summary>
    public class AutoFormulaManagerTruss
    {
        public void CalculatePlate(Element beam, CalculateFormulasForEnds calculateEnds)
        {
            AutoFormulaManager.CalculateEnds(beam as FamilyInstance, GetTrussMembers(beam), calculateEnds, 0);
        }

        public void CalculateStud(Element beam, CalculateFormulasForEnds calculateEnds)
        {
            AutoFormulaManager.CalculateEnds(beam as FamilyInstance, GetTrussMembers(beam), calculateEnds, 0);
        }

        private static List<FamilyInstance> GetTrussMembers(Element beam)
        {
            List<FamilyInstance> members = AutoFormulaManager.GetFramingMembers(beam);
            if (beam.AssemblyInstanceId == null || beam.AssemblyInstanceId == ElementId.InvalidElementId)
            {
                return members;
            }
            return members.Where(x => x.AssemblyInstanceId == beam.AssemblyInstanceId).ToList();
        }
    }
}
