// Namespaces that the add-in's files import with a using line but from which none of them uses a type:
// declared here with no types, so those using lines stand.

namespace MideLia.CommonControls.ControlWindow.SelectionForm
{
}

namespace MideLia.CommonControls.Dialogs
{
}

namespace MideLia.CommonControls.Filtering.Implementations
{
}

namespace MideLia.CommonControls.Filtering.Interfaces
{
}

namespace MideLia.CommonControls.Filtering.Interfaces.Persistance
{
}

namespace MideLia.CommonControls.Filtering.WpfControls
{
}

namespace MideLia.CommonControls.MBoxExV07
{
}

namespace MideLia.CommonControls.UI.Buttons
{
}

namespace MideLia.CommonControls.UsingFileDialog
{
}
