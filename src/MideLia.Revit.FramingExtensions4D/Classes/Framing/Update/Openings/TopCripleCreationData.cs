/*
 * Mutable data holder for one top cripple placement in a joined opening: the shared segment and
 * header it belongs to, the top trimmer managers and the trimmers and kings on each side, the
 * chosen cripple settings, the largest opening in the join and the final line. It has no logic,
 * and every property has a public setter for callers to fill.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.TrimmerStudManagers;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using MideLia.Revit.FramingExtensions4D.Classes.Enums;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.WallTypeManager.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Modifiers;
using MideLia.Revit.FramingExtensions4D.Classes.Parameters;
using MideLia.Revit.FramingExtensions4D.Classes.Parameters.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.RevitElements;


namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
	public class TopCripleCreationData
	{
		public SharedSegmentAndHeader Header { get; set; } // Custom properties cached over other methods

		public List<TopTrimmerStudManagerWithCustomBlock> TopTrimmerManagers { get; set; }

		public SharedOpeningSegmentWithInBetweens SharedSegment { get; set; }

		public OpeningInJoinSideTrimmersKings LeftSide { get; set; }

		public OpeningInJoinSideTrimmersKings RightSide { get; set; }

		public Line FinalLine { get; set; }

		public JoinedCrippleSettings CrippleSettings { get; set; }

		public FrameOpening BiggestOpeningInThisVirtualJoin { get; set; }

		/// <summary>
		/// JoinedOpeningUpdater finds the entry for a header by testing whether this list contains
		/// the header's Uid; a null list counts as no match.
		/// </summary>
		public List<string> ContainedHeaderUids { get; set; }
	}
}
