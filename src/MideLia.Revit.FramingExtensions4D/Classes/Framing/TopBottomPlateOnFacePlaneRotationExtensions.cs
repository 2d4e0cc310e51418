/*
 * Turns the plate rotation setting into a yes or no for each plate, so callers can ask about the
 * top or bottom plate without comparing enum values themselves.
 */
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing
{
    /// <summary>
    /// Which plates the "rotate plates by the host's face" setting applies to.
    /// </summary>
    public static class TopBottomPlateOnFacePlaneRotationExtensions
    {
        public static bool AllowTopPlate(this TopBottomPlateOnFacePlaneRotation rotation)
        {
            // TopAndBottomPlate counts for both plates; every other value, BottomPlate included,
            // gives false here.
            return rotation == TopBottomPlateOnFacePlaneRotation.TopPlate
                   || rotation == TopBottomPlateOnFacePlaneRotation.TopAndBottomPlate;
        }

        public static bool AllowBottomPlate(this TopBottomPlateOnFacePlaneRotation rotation)
        {
            // Mirrors AllowTopPlate: BottomPlate or TopAndBottomPlate give true, and any other
            // value gives false.
            return rotation == TopBottomPlateOnFacePlaneRotation.BottomPlate
                   || rotation == TopBottomPlateOnFacePlaneRotation.TopAndBottomPlate;
        }
    }
}
