/*
 * Passes each beam in the box to MultiHostCutBeamsService.Cut as the first argument, with the
 * single given beam wrapped as a one-item target list.
 */
using System.Collections.Generic;
using System.Linq;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using Autodesk.Revit.DB;
using MideLia.CollectionExtensions;
using A=MideLia.CollectionExtensions.EnumerableExtensions;
using MideLia.ElementUtils;
using MideLia.ElementUtils.CutUtils;


namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.Cutters
{
    public class CutBeamWithBeams : ICutBeamsWithBeamEndCutter
    {
        public bool Cut<T>(T beam, IEnumerable<T> beamsInBBox) where T : Element
        {
            // ToList makes the cut run for every box beam before Any is checked; without it, Any
            // would stop after the first.
            return beamsInBBox.Select(b =>
                MultiHostCutBeamsService.Cut(b, EnumerableExtensions.OfOneExt(beam)))
                .ToList().Any();
        }
    }
}
