/*
 * Contract that, for a current and a next profile segment, sets one of them from the other when
 * the current or the next one is perpendicular.
 */
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils
{
	public interface ILeftRightSetter
    {
        void CurrentIsPerpendicularSetNext<T>(T current, T next) where T : ProfileSegment;
        void NextIsPerpendicularSetCurrent<T>(T current, T next) where T : ProfileSegment;
	}
}
