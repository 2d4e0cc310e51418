// Namespaces that the add-in's files import with a using line but from which none of them uses a type:
// declared here with no types, so those using lines stand.

namespace MideLia.Repository.Classes
{
}

namespace MideLia.Repository.Extensions
{
}

namespace MideLia.Repository.LayerDB
{
}

namespace MideLia.Repository.Log
{
}

namespace MideLia.Repository.WallFrameDB.DataModels
{
}
