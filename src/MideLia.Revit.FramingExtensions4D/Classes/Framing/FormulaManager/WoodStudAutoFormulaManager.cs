using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FormulaManager
{
    /// <summary>
    /// The end formulas of a wood stud: its ends are fitted to the plates of its frame (see
    /// AutoFormulaManager); a plate meets a stud end when its axis passes within half the width
    /// of the layer.
    /// </summary>
    public class WoodStudAutoFormulaManager : IBeamFormulaCalculator
    {
        private readonly TotalFrame _frame;

        private readonly double? _layerWidth;

        public WoodStudAutoFormulaManager(TotalFrame frame, double? layerWidth)
        {
            _frame = frame;
            _layerWidth = layerWidth;
        }

        public void Calculate(Element beam, CalculateFormulasForEnds calculateEnds = CalculateFormulasForEnds.Both)
        {
            List<FamilyInstance> plates = _frame != null
                ? _frame.GetAllTopBottomPlateBeams(beam.Document)
                : AutoFormulaManager.GetFramingMembers(beam);
            AutoFormulaManager.CalculateEnds(beam as FamilyInstance, plates, calculateEnds, (_layerWidth ?? 0) / 2);
        }
    }
}
