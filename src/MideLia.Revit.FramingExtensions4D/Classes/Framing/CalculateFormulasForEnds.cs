namespace MideLia.Revit.FramingExtensions4D.Classes.Framing
{
	/// <summary>
	/// Used for calculating one end formula
	/// </summary>
	public enum CalculateFormulasForEnds
	{
		/// <summary>
		/// Lets a formula be recalculated for one end only, instead of both.
		/// </summary>
		Both,
		Start,
		End
	}
}
