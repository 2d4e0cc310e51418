/*
 * Holds the types filter and the extend-ends flag chosen at construction and passes them, together
 * with the caller's configuration, material type and configuration type, to the main window's
 * BindCurrentConfig.
 */
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.BeamSchedules;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using MideLia.Revit.FramingExtensions4D.Forms;
using Autodesk.Revit.DB.Structure;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel
{
    public class BindOpeningConfigToViewHellper : IBindCondigurationToFramingWindow
    {
        private readonly TypesFilter _typesFilter;
        private readonly MainWindow _form;
        private bool _extendEndsEnabled;

        public BindOpeningConfigToViewHellper(MainWindow form, TypesFilter typesFilter, bool? extendEndsEnabled)
        {
            // When no value is given, the flag follows GLOBAL_STATE.IsWoodTool(), so a null from a
            // missing settings chain still yields a defined flag.
            if (extendEndsEnabled.HasValue)
            {
                _extendEndsEnabled = extendEndsEnabled.Value;
            }
            else
            {
                _extendEndsEnabled = GLOBAL_STATE.IsWoodTool();
            }

            _form = form;
            _typesFilter = typesFilter;
        }

        public void BindCurrentConfig(IXmlConfigurationBase configBase,
            StructuralMaterialType materialType,
            ConfigurationType ct)
        {
            _form.BindCurrentConfig(configBase, materialType, GetTypesFilter(), _extendEndsEnabled, ct);
        }

        /// <summary>
        /// Returns the filter given to the constructor unchanged, which may be null.
        /// </summary>
        private TypesFilter GetTypesFilter()
        {
            return _typesFilter;
        }
    }
}
