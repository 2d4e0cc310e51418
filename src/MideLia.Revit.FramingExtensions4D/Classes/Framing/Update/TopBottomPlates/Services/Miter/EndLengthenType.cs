namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter
{
	/// <summary>
	/// Auto calculated is the default, zero value; the external mode relies on lengths already set
	/// by other elements.
	/// </summary>
	public enum EndLengthenType
	{
		/// <summary>
		/// When do not lengthen ends, or lengthening when perpendicular segments exists 
		/// </summary>
		AutoCalculatedFromProfile,
		/// <summary>
		/// This case is in self stepped profile when left element in core top profile is higher then right
		/// but calculated segment for right in another module is perpendicular position
		/// You have prior calculated seaction, lengthen left one
		/// </summary>
		ExternallyLengthenedByOtherElements,
	}
}
