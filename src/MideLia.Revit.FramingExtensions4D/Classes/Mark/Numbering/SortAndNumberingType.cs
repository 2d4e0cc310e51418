/*
 * Sorting and numbering operations, each with an explicit integer value and a localization key
 * with a fallback caption.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Mark.Numbering
{
	public enum SortAndNumberingType
	{
		/// <summary>
		/// Explicit values from 0 to 5 keep each member's number fixed even if the members are
		/// reordered.
		/// </summary>
		[Localized("labelWritePossitionForCncMark", "Write Position for CNC Mark")]
		WritePossitionForCncMark = 0,

		[Localized("labelSortStrConnectionsByMark", "Sort Structural Connections by Mark")]
		SortStrConnectionsByMark = 1,

		[Localized("labelSortStrFramingById", "Sort Structural Framing by Id")]
		SortStrFramingById = 2,
		/// <summary>
		/// The member name says wall mark, while the caption says only Mark.
		/// </summary>
		[Localized("labelSortStrFramingByWallMark", "Sort Structural Framing by Mark")]
		SortStrFramingByWallMark = 3,

		[Localized("labelSortStrFramingByAssemblyName", "Sort Structural Framing by Assembly Name")]
		SortStrFramingByAssemblyName = 4,

		/// <summary>
		/// Orders framing along its length rather than by a property value, as its caption says.
		/// </summary>
		[Localized("labelSortStructuralFramingFromStartToEnd", "Sort Structural Framing from Start to End")]
		SortStructuralFramingFromStartToEnd = 5,
	}
}
