using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MideLia.ElementUtils
{
    /// <summary>Whether an element has a body at all.</summary>
    public static class ElementVolumeUtils
    {
        private const double MinVolume = 1e-9;

        /// <summary>
        /// True when the element's geometry holds a solid with volume (directly or inside a family
        /// instance's geometry); false for elements that are only lines, cut away completely, or
        /// without geometry.
        /// </summary>
        public static bool IsNonZeroVolume(this Element element)
        {
            var geometry = element?.get_Geometry(new Options());
            return geometry != null && HasVolume(geometry);
        }

        private static bool HasVolume(IEnumerable<GeometryObject> geometry)
        {
            foreach (var item in geometry)
            {
                if (item is Solid solid && solid.Volume > MinVolume)
                {
                    return true;
                }
                if (item is GeometryInstance instance && HasVolume(instance.GetInstanceGeometry() ?? Enumerable.Empty<GeometryObject>()))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
