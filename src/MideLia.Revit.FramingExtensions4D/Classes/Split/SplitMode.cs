/*
 * Three modes for a split operation (split, shorten, or join top and bottom), each with a
 * localization key and a fallback caption.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Split
{
	public enum SplitMode
	{
		[Localized("globalCaptionSplit", "Split")]
		Split,
		[Localized("globalCaptionShorten", "Shorten")]
		Shorten,
		[Localized("globalCaptionJoinTopAndBottom", "Join Top and Bottom")]
		JoinTopAndBottom
	}
}
