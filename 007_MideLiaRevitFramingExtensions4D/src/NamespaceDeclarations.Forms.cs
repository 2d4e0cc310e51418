// Namespaces that the add-in's Forms files import with a using line but from which none of them uses a type:
// declared here with no types, so those using lines stand.

namespace MideLia.BimCore.HostSubParts
{
}

namespace MideLia.BimModeling
{
}

namespace MideLia.BimModeling.MarkPlacement.NameIRule
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Configuration.ConfigurationFilters
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Creation.Configuration
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Model
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.ConfigTemplates
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Details
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm.AdditionalDetailsVm
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Ridge
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Storage
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Storage.StorageAdapters
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Hosts
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Jsons
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Split.StudSplit.ViewModel
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.XmlInfoClasses.FilterClasses
{
}

namespace MideLia.Revit.Stairs.Plates.Forms.TreeViewInfo
{
}

namespace Tallenex.Revit.AC3DWrapper
{
}
