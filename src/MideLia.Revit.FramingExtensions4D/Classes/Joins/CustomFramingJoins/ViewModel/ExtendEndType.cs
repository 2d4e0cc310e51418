/*
 * When a custom join end is extended: never, in L connections, in T connections, or in either;
 * each member carries a localization key and a fallback caption.
 */
using MideLia.Revit.WPFStyles.Attributes;

namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
	public enum ExtendEndType
	{
		[LocalizationKeyAttribute("globalCaptionNone", "None")]
		None,

		[LocalizationKeyAttribute("globalCaptionInLConnections", "in \"L\" Connection")]
		ExtendWhenLConnection,

		[LocalizationKeyAttribute("globalCaptionInTConnections", "in \"T\" Connection")]
		ExtendWhenTConnection,

		[LocalizationKeyAttribute("globalCaptionInLOrTConnections", "in \"L\" or \"T\" Connection")]
		ExtendWhenAnyConnection
	}
}
