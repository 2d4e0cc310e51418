// Stands in for the host's API (Autodesk.Revit.DB.Category, CategoryType): an element category of a document.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Category
    {
        private static readonly Dictionary<BuiltInCategory, string> Names = new Dictionary<BuiltInCategory, string>
        {
            { BuiltInCategory.OST_Walls, "Walls" },
            { BuiltInCategory.OST_Windows, "Windows" },
            { BuiltInCategory.OST_Doors, "Doors" },
            { BuiltInCategory.OST_Floors, "Floors" },
            { BuiltInCategory.OST_Roofs, "Roofs" },
            { BuiltInCategory.OST_Ceilings, "Ceilings" },
            { BuiltInCategory.OST_GenericModel, "Generic Models" },
            { BuiltInCategory.OST_Grids, "Grids" },
            { BuiltInCategory.OST_Levels, "Levels" },
            { BuiltInCategory.OST_Dimensions, "Dimensions" },
            { BuiltInCategory.OST_Assemblies, "Assemblies" },
            { BuiltInCategory.OST_Parts, "Parts" },
            { BuiltInCategory.OST_Views, "Views" },
            { BuiltInCategory.OST_TextNotes, "Text Notes" },
            { BuiltInCategory.OST_Viewports, "Viewports" },
            { BuiltInCategory.OST_Materials, "Materials" },
            { BuiltInCategory.OST_FloorOpening, "Floor Openings" },
            { BuiltInCategory.OST_RoofOpening, "Roof Openings" },
            { BuiltInCategory.OST_ShaftOpening, "Shaft Openings" },
            { BuiltInCategory.OST_SWallRectOpening, "Rectangular Straight Wall Opening" },
            { BuiltInCategory.OST_ElectricalEquipment, "Electrical Equipment" },
            { BuiltInCategory.OST_MechanicalEquipment, "Mechanical Equipment" },
            { BuiltInCategory.OST_StructuralFraming, "Structural Framing" },
            { BuiltInCategory.OST_SpecialityEquipment, "Specialty Equipment" },
            { BuiltInCategory.OST_DetailComponents, "Detail Items" },
            { BuiltInCategory.OST_MEPSpaces, "Spaces" },
            { BuiltInCategory.OST_Rebar, "Structural Rebar" },
            { BuiltInCategory.OST_StructConnections, "Structural Connections" },
            { BuiltInCategory.OST_Coupler, "Structural Rebar Couplers" },
        };

        internal Category(BuiltInCategory builtInCategory)
        {
            Id = new ElementId(builtInCategory);
            // Names are fixed English strings. Members missing from the table fall back to the
            // enum name without its prefix, so OST_StructuralFoundation gives
            // "StructuralFoundation", whereas Revit shows "Structural Foundations" in the user's
            // language.
            Name = Names.TryGetValue(builtInCategory, out var name) ? name : builtInCategory.ToString().Replace("OST_", "");
            CategoryType = builtInCategory == BuiltInCategory.OST_Dimensions || builtInCategory == BuiltInCategory.OST_TextNotes ||
                           builtInCategory == BuiltInCategory.OST_Grids || builtInCategory == BuiltInCategory.OST_Levels ||
                           builtInCategory == BuiltInCategory.OST_DetailComponents || builtInCategory == BuiltInCategory.OST_Viewports
                ? CategoryType.Annotation
                : CategoryType.Model;
        }

        public ElementId Id { get; }

        public string Name { get; }

        public CategoryType CategoryType { get; }

        public static Category GetCategory(Document document, BuiltInCategory categoryId)
        {
            return document.Settings.Categories[categoryId];
        }

        public static Category GetCategory(Document document, ElementId categoryId)
        {
            return document.Settings.Categories[(BuiltInCategory)categoryId.IntegerValue];
        }
    }

    public enum CategoryType
    {
        Invalid = 0,
        Model = 1,
        Annotation = 2,
        Internal = 4,
        AnalyticalModel = 5,
    }
}
