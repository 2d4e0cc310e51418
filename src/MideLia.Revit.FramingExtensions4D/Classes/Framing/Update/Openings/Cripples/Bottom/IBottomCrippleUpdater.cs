using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using Autodesk.Revit.DB;
using System.Linq;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Bottom
{
	public interface IBottomCrippleUpdater
	{
		/// <summary>
		/// Creates bottom cripples by ordered placementData from left to right
		/// </summary>
		void CreateUpdateBottomCrippleStuds(bool headerFrameExists );
		/// <summary>
		/// Creates or updates the bottom cripples on one side from the given sill line; a separate
		/// flag marks a joined opening update.
		/// </summary>
		void CreateUpdateBottomCrippleBySide(CripplePlacementData placementData, Line sillLine
                                                    , bool updatingJoinedOpening = false);

	}
}
