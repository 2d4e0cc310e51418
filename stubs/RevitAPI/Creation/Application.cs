// Stands in for the host's API (Autodesk.Revit.Creation.Application): the session's factory for plain API objects.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Creation
{
    public class Application
    {
        internal Application()
        {
        }

        public CategorySet NewCategorySet()
        {
            return new CategorySet();
        }
    }
}
