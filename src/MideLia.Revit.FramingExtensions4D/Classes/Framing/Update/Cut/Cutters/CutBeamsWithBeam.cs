/*
 * Hands the given beam and the whole box list to MultiHostCutBeamsService.Cut in one call and
 * returns its result. The argument order is the reverse of CutBeamWithBeams.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.Cutters
{
    public class CutBeamsWithBeam : ICutBeamsWithBeamEndCutter
    {
        public bool Cut<T>(T beam, IEnumerable<T> beamsInBBox) where T:Element
        {
            return MultiHostCutBeamsService.Cut(beam, beamsInBBox);
        }
    }
}
