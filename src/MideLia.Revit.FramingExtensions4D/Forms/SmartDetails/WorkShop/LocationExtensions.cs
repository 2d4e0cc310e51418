namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public static class LocationExtensions
    {
        /// <summary>
        /// The combined pairs (top and bottom, left and right, start and end) name two sides; the
        /// side a detail goes to is then found by the search direction.
        /// </summary>
        public static bool IsDoubleSidedLocation(this Location location)
        {
            return location == Location.TopAndBottom || location == Location.LeftAndRight || location == Location.StartAndEnd;
        }
    }
}
