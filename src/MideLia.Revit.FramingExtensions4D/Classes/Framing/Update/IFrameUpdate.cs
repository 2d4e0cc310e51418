/*
 * Contract for updating a whole frame that returns a boolean result.
 */
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update
{
    public interface IFrameUpdate
    {
		bool Update(TotalFrame frame);
    }
}
