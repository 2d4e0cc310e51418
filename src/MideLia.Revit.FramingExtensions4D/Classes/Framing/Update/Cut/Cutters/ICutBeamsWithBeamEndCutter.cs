/*
 * Contract for cutting a beam against beams found in its bounding box; it returns a boolean.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.Cutters
{
	public interface ICutBeamsWithBeamEndCutter
    {
        bool Cut<T>(T beam, IEnumerable<T> beamsInBBox) where T : Element;
    }
}
