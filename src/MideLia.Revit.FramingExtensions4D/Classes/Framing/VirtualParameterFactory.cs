/*
 * Supplies the virtual-parameter persister used after formula calculation: Create always returns a
 * provider that forwards the element to StudInfo.PersistElementParameters.
 */
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing
{
    public static class VirtualParameterFactory
    {
        public static IPersistVirtualParameter Create()
        {
            return new StudInfoVirtualParametersProvider();
        }
    }
    
    public class StudInfoVirtualParametersProvider : IPersistVirtualParameter
    {
        public void PersistVirtualParameters(Autodesk.Revit.DB.Element element)
        {
            StudInfo.PersistElementParameters(element);
        }
    }
}
