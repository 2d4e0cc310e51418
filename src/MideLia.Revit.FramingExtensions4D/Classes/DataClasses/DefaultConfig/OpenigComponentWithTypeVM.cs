using Autodesk.Revit.DB;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Beams;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// A configuration tab of a single opening; it edits the opening settings it was initialised
    /// with.
    /// </summary>
    public class OpenigComponentWithTypeVM : ComponentWithTypeVM
    {
        /// <summary>
        /// Stays null until Init runs; the constructor does not set it.
        /// </summary>
        protected DefaultOpeningFrameInfoBase openingInfo;

        public OpenigComponentWithTypeVM(TypesFilter typesFilter) : base(typesFilter)
        {
        }

        public DefaultOpeningFrameInfoBase OpeningInfo => openingInfo;

        public void Init(Document doc, BeamTypesCahce beamCache, ConfigurationType ct, DefaultOpeningFrameInfoBase openingInfo)
        {
            // The base initialisation runs before the opening settings are stored, so anything it
            // reads through OpeningInfo still sees the previous value.
            Init(doc, beamCache, ct);
            this.openingInfo = openingInfo;
        }
    }
}
