using Autodesk.Revit.DB;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Beams;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    /// <summary>
    /// A configuration tab of two joined openings; it edits the joined opening configuration it
    /// was initialised with.
    /// </summary>
    public class JoinedOpenigComponentWithTypeVM : ComponentWithTypeVM
    {
        protected JoinedOpeningConfig joinedOpeningConfig;

        public JoinedOpenigComponentWithTypeVM(TypesFilter typesFilter) : base(typesFilter)
        {
            // Every joined opening tab starts with this tag, whatever configuration it is later
            // initialised with.
            TAG = "JoinedOpeningBottomTrimmer";
        }

        public JoinedOpeningConfig JoinedOpeningConfig => joinedOpeningConfig;

        /// <summary>
        /// JoinedOpeningConfig stays null until this runs, and the base initialisation runs before
        /// the configuration is stored, so it cannot see the new configuration.
        /// </summary>
        public void Init(Document doc, BeamTypesCahce beamCache, ConfigurationType ct, JoinedOpeningConfig joinedOpeningConfig)
        {
            Init(doc, beamCache, ct);
            this.joinedOpeningConfig = joinedOpeningConfig;
        }
    }
}
