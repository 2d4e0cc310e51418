/*
 * Removes existing cuts between one beam and the beams near it. It regenerates the document only
 * when that removal reports a change, so later geometry reads see the uncut state, and it returns
 * whether anything changed.
 */
using MideLia.ElementUtils;
using MideLia.ElementUtils.CutUtils;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.Cutters
{
    public class BeamsUnCuter : ICutBeamsWithBeamEndCutter
    {
        public bool Cut<T>(T beam, IEnumerable<T> beamsInBBox) where T:Element
        {
            if (CutUtils.UnCutBeamsWithEachOther(beam,
                beamsInBBox))
            {
                DocumentRefreshUtils.RegenerateDocument(beam.Document);
                return true;
            }
            return false;
        }
    }
}
