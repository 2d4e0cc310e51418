/*
 * Settings contract for locking a vertical element to another: the measure reference, the side
 * taken from the selection, an offset and a distance from the lock.
 */
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical
{
    public interface IVerticalElementLockToElementSettings
    {
        MeasureDirection LockDirectionForm { get; set; }
        InsertDirection  DirectionFromSelected { get; set; }
        double           Offset { get; set; }
        double           DistanceFromLock { get; set; }
    }
}
