// Namespaces that the add-in's files import with a using line but from which none of them uses a type:
// declared here with no types, so those using lines stand.

namespace MideLia.Revit.Extentions.AutoCad
{
}

namespace MideLia.Revit.Extentions.Common.Controls.SortMarkClasses
{
}

namespace MideLia.Revit.Extentions.Common.Forms
{
}

namespace MideLia.Revit.Extentions.CompoundStructure
{
}

namespace MideLia.Revit.Extentions.Create.Curves
{
}

namespace MideLia.Revit.Extentions.Create.Points
{
}

namespace MideLia.Revit.Extentions.Delegates
{
}

namespace MideLia.Revit.Extentions.Elements.ElementExtentions
{
}

namespace MideLia.Revit.Extentions.Extensions.Classes
{
}

namespace MideLia.Revit.Extentions.Extensions.Doc
{
}

namespace MideLia.Revit.Extentions.Extentions
{
}

namespace MideLia.Revit.Extentions.Geometry
{
}

namespace MideLia.Revit.Extentions.Measurements
{
}

namespace MideLia.Revit.Extentions.Selections.SelectionFilters
{
}

namespace MideLia.Revit.Extentions.Snoop
{
}

namespace MideLia.Revit.Extentions.UValue.ElementBrowserInh
{
}

namespace MideLia.Revit.Extentions.UnitUtilities
{
}

namespace MideLia.Revit.Extentions.Utilities.Selection
{
}

namespace MideLia.Revit.Extentions.Views
{
}

namespace MideLia.Revit.Extentions.WPFHelpers
{
}

namespace MideLia.Revit.Extentions.Wall
{
}
