/*
 * Contract for objects holding a ProfileCurve and returning all their beam family instances from a
 * Revit document.
 */
using System.Collections.Generic;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public interface IProfileCurve
    {
        ProfileCurve ProfileCurve { get; set; }
        List<FamilyInstance> GetAllBeams(Document doc);
    }
}
