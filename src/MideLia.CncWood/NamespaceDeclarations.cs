// Namespaces that the add-in's files import with a using line but from which none of them uses a type:
// declared here with no types, so those using lines stand.

namespace BTLxXml.FRAMECut.Classes
{
}

namespace MideLia.CncWood.FrameData
{
}

namespace MideLia.CncWood.Models.IncludeModels
{
}

namespace MideLia.CncWood.Service.CncXmlService.XmlModels
{
}

namespace MideLia.CncWood.Service.Frame.Extensions
{
}

namespace MideLia.Revit.FramingExtensions4D.GA
{
}
