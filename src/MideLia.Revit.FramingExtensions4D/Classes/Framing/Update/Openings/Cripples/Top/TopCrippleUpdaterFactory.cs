/*
 * Picks the updater that builds the top cripple studs over an opening. When the stud manager asks
 * for diagonal placement, the work goes to the updater from TopCrippleUpdater. Otherwise a
 * TopCrippleUpdaterCustom is built, which places studs from the stud block and shares the overlay
 * manager and alignment list held on OpeningUpdater. Callers get only the ITopCrippleUpdater
 * interface, so both kinds are used the same way.
 */
using System.Collections.Generic;
using System.Linq;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Openings;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Allign;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.RotateByMidlines;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.TopBottomHeaderAndSide;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Utils;
using MideLia.Revit.FramingExtensions4D.Classes.Joins;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Doors;
using MideLia.Revit.FramingExtensions4D.Classes.LayerExtensions;
using MideLia.Revit.FramingExtensions4D.Classes.Trimmers;
using MideLia.Revit.FramingExtensions4D.WindowFramingTools.ToolsB;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Items;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using MideLia.Revit.FramingExtensions4D.Classes.Services;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FramingElementPlacer.Elements.Openings.Frames.Custom.Modes;
using Autodesk.Revit.DB;
using MesProfile = MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations.CustomTopBottomTrimmerType;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top {
	public static class TopCrippleUpdaterFactory {
		/// <summary>
		/// topCrippleSymbol reaches only the diagonal updater; the custom updater takes its family
		/// types from the stud block.
		/// </summary>
		public static ITopCrippleUpdater Create(
			WallFramingManager frameManager,
			DataClasses.Opening.FrameOpening fOpening,
			Classes.Intersect.IProfileIntersectionProvider intersectManager,
			FamilySymbol topCrippleSymbol,
			DataClasses.Opening.SharedSegmentAndHeader openingHeader,
			DataClasses.Opening.CrippleStudManager topCrippleStudsManager,
			string openingUid,
			double topOffset,
			bool useVerticalSegments,
			List<DataClasses.VerticalFrameSegment> verticalSegments) {
			// Diagonal placement goes to the separate updater and ignores the offset, vertical
			// segments and alignment list.
			if (topCrippleStudsManager.DiagonalPlacingCripple) {
				return TopCrippleUpdater.GetTopCrippleUpdater(frameManager.FrameHost, frameManager.Frame,
					fOpening, intersectManager, frameManager.FrameHostLevel, topCrippleSymbol, openingHeader, topCrippleStudsManager);
			}

			// The shared alignment list collects the top cripple segments the custom updater
			// places, so that cripples below can be aligned to them later. The trimmer type is the
			// type of the first item of the left custom top trimmer. If any link in that chain is
			// null, null is passed and the block keeps its own types.
			return new TopCrippleUpdaterCustom(frameManager, OpeningUpdater.OverlayManagerSingelton, fOpening, intersectManager,
				openingHeader, topCrippleStudsManager, openingUid, topOffset, verticalSegments, useVerticalSegments, 
				OpeningUpdater._topCripplesFroBottomCrippleAllign, fOpening?.OpeningSettings?.CustomTopTrimmerType?.Left?.Definition?.Items?.FirstOrDefault()?.TypeDefinition);
		}
	}
}
