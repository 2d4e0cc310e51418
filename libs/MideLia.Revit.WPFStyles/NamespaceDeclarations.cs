// Namespaces that the add-in's files import with a using line but from which none of them uses a type:
// declared here with no types, so those using lines stand.

namespace MideLia.Revit.WPFStyles.BasicControls
{
}

namespace MideLia.Revit.WPFStyles.BasicControls.PropertyGrid
{
}

namespace MideLia.Revit.WPFStyles.Classes
{
}

namespace MideLia.Revit.WPFStyles.CommonResources
{
}

namespace MideLia.Revit.WPFStyles.Controls.Panels
{
}

namespace MideLia.Revit.WPFStyles.Dialogs
{
}

namespace MideLia.Revit.WPFStyles.OtherElements
{
}

namespace MideLia.Revit.WPFStyles.Panels.Controls.RuleParameters
{
}

namespace MideLia.Revit.WPFStyles.Structure
{
}
