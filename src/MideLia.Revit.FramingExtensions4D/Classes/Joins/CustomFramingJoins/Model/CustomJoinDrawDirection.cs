namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
	/// <summary>
	/// Used when manual menu settings are set
	/// </summary>
	public enum CustomJoinDrawDirection
	{
		/// <summary>
		/// Mean that first point is left point and secont row(point)` is on the right in the Canvas WPF
		/// </summary>
		LeftToRight,
		/// <summary>
		/// Mean that first point is right point and secont row(point)` is on the left in the Canvas WPF
		/// </summary>
		RightToLeft
	}
}
