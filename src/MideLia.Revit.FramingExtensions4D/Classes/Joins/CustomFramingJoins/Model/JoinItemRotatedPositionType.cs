/*
 * Placement choices for a rotated custom join item relative to the wall sides, the center or a
 * connected wall; each member carries a localization key and a fallback caption, and External
 * comes first, so it is the default.
 */
using MideLia.Revit.WPFStyles.Attributes;

namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
	public enum JoinItemRotatedPositionType
	{
		[LocalizationKeyAttribute("globalCaptionExternalSide", "External")]
		External,

		[LocalizationKeyAttribute("globalCaptionInternalSide", "Internal")]
		Internal,

		[LocalizationKeyAttribute("globalCaptionCenterSide", "Center")]
		Center,

		/// <summary>
		/// Automatic, AutomaticDepthByJoining, OutsideNearConnectedWall and
		/// OppositeSideOfConnectedWall are the choices whose captions refer to a connected wall.
		/// </summary>
		[LocalizationKeyAttribute("globalCaptionAutomaticSide", "Near Connected Wall")]
		Automatic,

		/// <summary>
		/// Same as Automatic in its caption, plus depth; the key ties the depth to the joining
		/// side.
		/// </summary>
		[LocalizationKeyAttribute("globalCaptionAutomaticDepthByJoiningSide", "Near Connected Wall + Depth")]
		AutomaticDepthByJoining,

		[LocalizationKeyAttribute("globalCaptionExternalOutside", "External Outside")]
		ExternalOutside,
		[LocalizationKeyAttribute("globalCaptionInternalOutside", "Internal Outside")]
		InternalOutside,
		[LocalizationKeyAttribute("globalCaptionCenterExternal", "Center External")]
		CenterExternal,
		[LocalizationKeyAttribute("globalCaptionCenterInternal", "Center Internal")]
		CenterInternal,
		[LocalizationKeyAttribute("globalCaptionOutsideByJoiningSide", "Outside Near Connected Wall")]
		OutsideNearConnectedWall,
		[LocalizationKeyAttribute("globalCaptionOppositeSideOfConnectedWall", "Opposite Side Of Connected Wall")]
		OppositeSideOfConnectedWall,

	}
}
