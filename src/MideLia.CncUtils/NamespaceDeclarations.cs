// Namespaces that the add-in's files import with a using line but from which none of them uses a type:
// declared here with no types, so those using lines stand.

namespace MideLia.CncUtils.Code.CncClasses.BtlxClasses.Classes
{
}

namespace MideLia.CncUtils.CommandConfiguration
{
}
