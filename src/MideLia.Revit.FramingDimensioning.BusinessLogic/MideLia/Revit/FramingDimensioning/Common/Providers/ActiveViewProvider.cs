using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MideLia.Common.ValueProviders.Interfaces;

namespace MideLia.Revit.FramingDimensioning.Common.Providers
{
    /// <summary>
    /// The view the user works in now; read on every call, so a later view change is followed.
    /// </summary>
    public class ActiveViewProvider : IProvider<View>
    {
        private readonly UIDocument _uiDoc;

        public ActiveViewProvider(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        public View Provide()
        {
            return _uiDoc.ActiveView;
        }
    }
}
