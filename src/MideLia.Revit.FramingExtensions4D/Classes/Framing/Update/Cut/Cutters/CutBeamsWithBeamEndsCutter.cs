/*
 * Narrows the box beams to those that CustomConnectionCutWithEndsCutter finds crossing the given
 * beam's ends, sized by the beam's GetB and GetH values. It then passes each of them as the first
 * argument to MultiHostCutBeamsService.Cut, with the given beam as the only target.
 */
using System.Collections.Generic;
using System.Linq;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.CollectionExtensions;
using A=MideLia.CollectionExtensions.EnumerableExtensions;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.Cutters
{
    public class CutBeamsWithBeamEndsCutter: ICutBeamsWithBeamEndCutter
    {
        public bool Cut<T>(T beam, IEnumerable<T> beamsInBBox) where T : Element
        {
            var allEndsCutters = CustomConnectionCutWithEndsCutter.GetBeamsIntersectingBeamsEnds(beam.Document, beam, beamsInBBox,
                FramingBeamUtils.GetB(beam),
                FramingBeamUtils.GetH(beam));

            // ToList runs the cut for every end-crossing beam, not just the first.
            return allEndsCutters.Select(b =>
                MultiHostCutBeamsService.Cut(b, EnumerableExtensions.OfOneExt(beam)))
                .ToList().Any();
        }
    }
}
