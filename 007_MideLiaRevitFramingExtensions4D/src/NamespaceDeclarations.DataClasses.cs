// Namespaces that files of Classes/DataClasses import with a using line but from which none of them uses a type:
// declared here with no types, so those using lines stand.

namespace DimensionGenerator
{
}

namespace MideLia.Geometry.ElementGeometryExtensions
{
}
