namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing
{
	/// <summary>
	/// Used for the Brace Creator when picked path
	/// </summary>
	public enum BracePickedType
	{
		/// <summary>
		/// Vertical is from left breaces to right, for top & bottom plates
		/// </summary>
		Vertical,
		/// <summary>
		/// Horizontal mean bottom to top, for sides of wall 
		/// </summary>
		Horizontal
	}
}
