using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FormulaManager
{
    /// <summary>
    /// The end formulas of a wood plate: its ends are fitted to the members of its frame (see
    /// AutoFormulaManager). With adjustPlateLength, an end meeting another plate end to end at
    /// an angle (a V connection) is lengthened to the mitre on the outer face of the layer.
    /// </summary>
    public class WoodPlateAutoFormulaManager : IBeamFormulaCalculator
    {
        private readonly double? _layerWidth;

        private readonly bool _adjustPlateLength;

        private readonly TotalFrame _frame;

        public WoodPlateAutoFormulaManager(double? layerWidth, bool adjustPlateLength, TotalFrame frame)
        {
            _layerWidth = layerWidth;
            _adjustPlateLength = adjustPlateLength;
            _frame = frame;
        }

        public void Calculate(Element beam, CalculateFormulasForEnds calculateEnds = CalculateFormulasForEnds.Both)
        {
            var plate = beam as FamilyInstance;
            List<FamilyInstance> members = _frame != null
                ? _frame.GetAllFrameBeams(beam.Document).FindAll(x => x.Id != beam.Id)
                : AutoFormulaManager.GetFramingMembers(beam);
            FamilyInstance[] met = AutoFormulaManager.CalculateEnds(plate, members, calculateEnds, 0);
            if (!_adjustPlateLength || _layerWidth == null || plate == null)
            {
                return;
            }
            Curve curve = plate.GetLocationCurveCurve();
            for (int end = 0; end < 2; end++)
            {
                if (met[end] == null || !BeamCreator.IsPlateForFormulas(met[end]))
                {
                    continue;
                }
                XYZ joint = curve.GetEndPoint(end);
                Curve other = met[end].GetLocationCurveCurve();
                XYZ otherFar = other.GetEndPoint(0).DistanceTo(joint) > other.GetEndPoint(1).DistanceTo(joint)
                    ? other.GetEndPoint(0)
                    : other.GetEndPoint(1);
                double angle = (curve.GetEndPoint(1 - end) - joint).AngleTo(otherFar - joint);
                double lengthen = _layerWidth.Value / 2 / Math.Tan(angle / 2);
                FramingParameterUtils.SetParameterValue(plate,
                    end == 0 ? GLOBAL_PARAMETERS.BEAM_LENGTHEN_START : GLOBAL_PARAMETERS.BEAM_LENGTHEN_END, lengthen);
            }
        }
    }
}
