// Namespaces that the add-in's files import with a using line but from which none of them uses a type:
// declared here with no types, so those using lines stand.

namespace MideLia.GeometryAnalyzer.Analyzers.ReintersectOnLayerByPlane.Misc
{
}

namespace MideLia.GeometryAnalyzer.Calculators
{
}

namespace MideLia.GeometryAnalyzer.Elements
{
}

namespace MideLia.GeometryAnalyzer.GA
{
}

namespace MideLia.GeometryAnalyzer.Geometry
{
}

namespace MideLia.GeometryAnalyzer.GeometryAnalyzerService
{
}

namespace MideLia.GeometryAnalyzer.GeometryParsers.PartParsers
{
}

namespace MideLia.GeometryAnalyzer.JoiningUtils
{
}

namespace MideLia.GeometryAnalyzer.Models
{
}

namespace MideLia.GeometryAnalyzer.Parsers.Interfaces
{
}
