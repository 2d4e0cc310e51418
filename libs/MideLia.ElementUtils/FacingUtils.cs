using Autodesk.Revit.DB;

namespace MideLia.ElementUtils
{
    /// <summary>Whether a family instance has been flipped.</summary>
    public static class FacingUtils
    {
        /// <summary>True when the instance's facing is flipped; false for other elements.</summary>
        public static bool IsFacingFliped(Element element)
        {
            var instance = element as FamilyInstance;
            return instance != null && instance.FacingFlipped;
        }

        /// <summary>True when the instance's hand is flipped; false for other elements.</summary>
        public static bool IsHandFliped(Element element)
        {
            var instance = element as FamilyInstance;
            return instance != null && instance.HandFlipped;
        }
    }
}
