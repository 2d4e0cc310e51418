using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;

namespace MideLia.Revit.Extentions.InsertElements.Grouping
{
    /// <summary>
    /// Finds the inserted elements of one group inside a space.
    /// </summary>
    public interface IGroupingManager
    {
        List<FamilyInstance> GetGroupElementsVG(Space space, string groupID);
    }
}
