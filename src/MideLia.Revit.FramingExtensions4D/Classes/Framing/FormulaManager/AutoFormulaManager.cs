using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FormulaManager
{
    /// <summary>
    /// The end formulas of a framing member: at each end asked for, the member it meets there
    /// (a member whose axis passes the end within half the depths of the two) gives the end its
    /// slope (the angle that cuts the end square to that member) and marks the end as joined
    /// when that member ends there too. A free end is cut square.
    /// </summary>
    public class AutoFormulaManager
    {
        private const double Tolerance = 1e-4;

        public void CalculatePlate(Element beam, CalculateFormulasForEnds calculateEnds)
        {
            CalculateEnds(beam as FamilyInstance, GetFramingMembers(beam), calculateEnds, 0);
        }

        public void CalculateStud(Element beam, CalculateFormulasForEnds calculateEnds)
        {
            CalculateEnds(beam as FamilyInstance, GetFramingMembers(beam), calculateEnds, 0);
        }

        /// <summary>
        /// The structural framing members of the beam's document other than the beam.
        /// </summary>
        internal static List<FamilyInstance> GetFramingMembers(Element beam)
        {
            return new FilteredElementCollector(beam.Document)
                .OfCategory(BuiltInCategory.OST_StructuralFraming)
                .OfClass(typeof(FamilyInstance))
                .Cast<FamilyInstance>()
                .Where(x => x.Id != beam.Id)
                .ToList();
        }

        /// <summary>
        /// Sets the slope and joined flag of the ends asked for from the members met there
        /// (searchDistance above zero replaces the half depths as the reach of an end). Returns
        /// the members met, start end first (null for a free end).
        /// </summary>
        internal static FamilyInstance[] CalculateEnds(FamilyInstance beam, List<FamilyInstance> candidates,
            CalculateFormulasForEnds calculateEnds, double searchDistance)
        {
            var met = new FamilyInstance[2];
            Curve curve = beam?.GetLocationCurveCurve();
            if (curve == null)
            {
                return met;
            }
            for (int end = 0; end < 2; end++)
            {
                if ((end == 0 && calculateEnds == CalculateFormulasForEnds.End)
                    || (end == 1 && calculateEnds == CalculateFormulasForEnds.Start))
                {
                    continue;
                }
                XYZ point = curve.GetEndPoint(end);
                met[end] = FindMemberAt(beam, point, candidates, searchDistance);
                bool joined = met[end] != null && IsEndOf(met[end], point, beam, searchDistance);
                if (end == 0)
                {
                    beam.SetStartData(met[end], joined);
                }
                else
                {
                    beam.SetEndData(met[end], joined);
                }
            }
            return met;
        }

        private static FamilyInstance FindMemberAt(FamilyInstance beam, XYZ point, List<FamilyInstance> candidates, double searchDistance)
        {
            return candidates
                .Select(x => new { Member = x, Curve = x.GetLocationCurveCurve() })
                .Where(x => x.Curve != null && !x.Curve.GetVectorOfCurve().IsCollinearVectors(beam.GetLocationCurveCurve().GetVectorOfCurve()))
                .Select(x => new { x.Member, Distance = x.Curve.Distance(point) })
                .Where(x => x.Distance <= Reach(beam, x.Member, searchDistance))
                .OrderBy(x => x.Distance)
                .Select(x => x.Member)
                .FirstOrDefault();
        }

        private static bool IsEndOf(FamilyInstance member, XYZ point, FamilyInstance beam, double searchDistance)
        {
            Curve curve = member.GetLocationCurveCurve();
            double reach = Reach(beam, member, searchDistance);
            return curve.GetEndPoint(0).DistanceTo(point) <= reach || curve.GetEndPoint(1).DistanceTo(point) <= reach;
        }

        private static double Reach(FamilyInstance beam, FamilyInstance member, double searchDistance)
        {
            if (searchDistance > Tolerance)
            {
                return searchDistance;
            }
            return (beam.Symbol.GetH() + member.Symbol.GetH()) / 2 + Tolerance;
        }
    }
}
