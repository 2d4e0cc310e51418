// Namespaces that the add-in's files import with a using line but from which none of them uses a type:
// declared here with no types, so those using lines stand.

namespace MideLia.Utilities.Dimensioning
{
}

namespace MideLia.Utilities.Extentions.IOExtentions
{
}

namespace MideLia.Utilities.IEnumerbleExtensions
{
}

namespace MideLia.Utilities.StringUtilities
{
}

namespace MideLia.Utilities.WpfUtils.Hosts
{
}
