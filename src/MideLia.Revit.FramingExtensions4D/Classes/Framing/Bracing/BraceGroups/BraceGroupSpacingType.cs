namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
	public enum BraceGroupSpacingType
	{
		/// <summary>
		/// Fixed and maximal spacing distribute by distance; the fixed number options distribute by
		/// count.
		/// </summary>
		FixedSpacing,

        /// <summary>
        /// After setting distribute so that spacing between braces can not be higher then cac. spac set.
        /// </summary>
		MaximalSpacing,
		FixedAngle,
		FixedNumber,
		FixedNumberCalculatedSpacing
	}
}
