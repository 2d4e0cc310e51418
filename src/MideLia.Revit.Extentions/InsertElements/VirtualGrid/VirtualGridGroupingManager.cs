/*
 * Implements IGroupingManager for virtual grids; the class holds no state and passes the space and
 * group ID straight to RvtGroup.GetGroupElementsVG, returning its list unchanged.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;


using MideLia.ElementUtils.RoomElement;
using MideLia.Utilities;
using MideLia.Revit.UnitUtilities;
using MideLia.CollectionExtensions;
using MideLia.GlobalConstants;
using MideLia.Revit.Extentions.InsertElements.VirtualGrid.Grouping;
using MideLia.Revit.Extentions.InsertElements.Grouping;


namespace MideLia.Revit.Extentions.InsertElements.VirtualGrid
{
    public class VirtualGridGroupingManager: IGroupingManager

    {
        /// <summary>
        /// No checks are made here, so null or unknown arguments reach RvtGroup as given.
        /// </summary>
        public List<FamilyInstance> GetGroupElementsVG(Space space, string groupID)
        {
            return RvtGroup.GetGroupElementsVG(space, groupID);
        }
    }
}
