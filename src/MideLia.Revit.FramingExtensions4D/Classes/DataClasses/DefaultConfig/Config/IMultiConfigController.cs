/*
 * Contract for a controller holding a default configuration name and refreshing its controls for a
 * configuration type and optional material, which defaults to Undefined.
 */
using Autodesk.Revit.DB.Structure;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    public interface IMultiConfigController
    {
        string DefaultConfig {get;set; }
        void RefreshControls(ConfigurationType ct, StructuralMaterialType mt=StructuralMaterialType.Undefined);
        void SetConfigurationControls();
    }
}
