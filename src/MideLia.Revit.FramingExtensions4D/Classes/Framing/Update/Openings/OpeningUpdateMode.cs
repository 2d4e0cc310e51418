namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    public enum OpeningUpdateMode
    {
		/// <summary>
		/// Update full frame(opening), and everything that supports that, use when you have changed settings:
		/// like sill armature (L), wall host type.
		/// </summary>
        Full,
		/// <summary>
		/// Update only horizontal elements use when editing width.
		/// </summary>
        OnlyHorizontalElements,
        /// <summary>
        /// Updates only the vertical elements, the counterpart of the horizontal-only mode.
        /// </summary>
        OnlyVerticalElements,
    }
}
