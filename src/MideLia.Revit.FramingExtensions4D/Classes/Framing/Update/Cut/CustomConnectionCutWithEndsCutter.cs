using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
    /// <summary>
    /// Cuts with the members of a custom connection only the members found at the cutting member's
    /// ends (the end members), in a box as wide and high as the cutting member's cross-section.
    /// </summary>
    public class CustomConnectionCutWithEndsCutter : CustomConnectionCutter
    {
        public CustomConnectionCutWithEndsCutter(CustomConnectionBase customConnection, List<FamilyInstance> customConnectionBeams,
            IEnumerable<FamilyInstance> beamsToCut, bool useUnCut = false)
            : base(customConnection, customConnectionBeams, beamsToCut, useUnCut)
        {
        }

        protected override IEnumerable<FamilyInstance> GetBeamsToCut(IEnumerable<FamilyInstance> beamsToCut, FamilyInstance cuttingElement)
        {
            List<FamilyInstance> candidates = base.GetBeamsToCut(beamsToCut, cuttingElement).ToList();
            return GetBeamsIntersectingBeamsEnds(cuttingElement.Document, cuttingElement, candidates,
                FramingBeamUtils.GetB(cuttingElement), FramingBeamUtils.GetH(cuttingElement));
        }

        /// <summary>
        /// The end members this cutter would cut (used by cutters that leave them out).
        /// </summary>
        public IEnumerable<FamilyInstance> GetBeamsToCutPublic(IEnumerable<FamilyInstance> beamsToCut, FamilyInstance cuttingElement)
        {
            return GetBeamsToCut(beamsToCut, cuttingElement);
        }

        /// <summary>
        /// The elements whose boxes meet a box around either end point of the beam's location line,
        /// reaching half of the larger of width and height from the end in every direction.
        /// </summary>
        public static IEnumerable<T> GetBeamsIntersectingBeamsEnds<T>(Document doc, T beam, IEnumerable<T> beamsInBBox, double width, double height)
            where T : Element
        {
            Curve curve = beam?.GetLocationCurveCurve();
            if (curve == null || beamsInBBox == null)
            {
                return Enumerable.Empty<T>();
            }

            double reach = System.Math.Max(width, height) / 2;
            var grow = new XYZ(reach, reach, reach);
            var endBoxes = new[] { curve.GetEndPoint(0), curve.GetEndPoint(1) }
                .Select(p => new BoundingBoxXYZ { Min = p - grow, Max = p + grow })
                .ToList();

            return beamsInBBox
                .Where(x => x != null && x.Id != beam.Id)
                .Where(x =>
                {
                    BoundingBoxXYZ box = x.get_BoundingBox(null);
                    return endBoxes.Any(e => BoxesMeet(e, box));
                })
                .ToList();
        }
    }
}
