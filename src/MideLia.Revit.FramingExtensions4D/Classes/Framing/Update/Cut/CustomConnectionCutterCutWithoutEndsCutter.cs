/*
 * Beam selection for a custom connection cutter that cuts everything its base class would select
 * except the beams the ends cutter claims. The constructor builds a
 * CustomConnectionCutWithEndsCutter from the same arguments, and GetBeamsToCut subtracts that
 * cutter's selection from the base result.
 */
using System.Collections.Generic;
using System.Linq;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
    public class CustomConnectionCutterCutWithoutEndsCutter: CustomConnectionCutter
    {
        private readonly CustomConnectionCutWithEndsCutter _endCutter;
        
        public CustomConnectionCutterCutWithoutEndsCutter(CustomConnectionBase customConnection, List<FamilyInstance> customConnectionBeams, IEnumerable<FamilyInstance> beamsToCut, bool useUnCut = false) : base(customConnection, customConnectionBeams, beamsToCut, useUnCut)
        {
            // Built with the same connection, beams and useUnCut flag as this cutter, so both
            // cutters judge the same input.
            _endCutter = new CustomConnectionCutWithEndsCutter(customConnection, customConnectionBeams, beamsToCut, useUnCut);
        }
        
        
        protected override IEnumerable<FamilyInstance> GetBeamsToCut(IEnumerable<FamilyInstance> beamsToCut, FamilyInstance cuttingElement)
        {
            // Materialized once so the same list feeds both the ends cutter query and the
            // subtraction.
            var beamsToCutInner = base.GetBeamsToCut(beamsToCut, cuttingElement).ToList();
            var endBeamsQuery = _endCutter.GetBeamsToCutPublic(beamsToCutInner,cuttingElement);
            // Except keeps each remaining beam once, so duplicates in the base selection collapse.
            return beamsToCutInner.Except(endBeamsQuery);
        }
    }
}
