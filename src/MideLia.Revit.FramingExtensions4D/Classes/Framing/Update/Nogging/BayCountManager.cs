using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging
{
    /// <summary>
    /// Limits a nogging row to a number of bays (the spaces between neighbouring members the row
    /// crosses) at the ends of the frame.
    /// </summary>
    public static class BayCountManager
    {
        /// <summary>
        /// Whether the piece in the bay starting at the intersection <paramref name="pointCounter"/>
        /// of a row with <paramref name="intersectionsCount"/> intersections is placed: with a
        /// number of bays set, only that many bays from either end of the row are filled; with no
        /// number (0) every bay is.
        /// </summary>
        public static bool CheckBayCount(TotalFrame frame, NoggingInfo noggingInfo, int intersectionsCount, int pointCounter)
        {
            int numberOfBays = noggingInfo.NumberOfBays;
            if (numberOfBays <= 0)
            {
                return true;
            }

            int bays = intersectionsCount - 1;
            int fromStart = pointCounter;
            int fromEnd = bays - 1 - pointCounter;
            return fromStart < numberOfBays || fromEnd < numberOfBays;
        }
    }
}
