/*
 * Repository for editing a single sheathing configuration. After construction and after each save,
 * it fills the item with the division profile types the current Revit document offers, so the form
 * can show them.
 */
using System.Linq;
using MideLia.Repository.Repositories.Implementations;
using MideLia.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies;
using MideLia.Revit.FramingExtensions4D.Forms.HatchBuilder.ViewModel;
using MideLia.Revit.FramingExtensions4D.Forms.Legend.ViewModel;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    public class ModifySingeSheathingConfigurationVmRepository: SingleItemGenericRepository<SheathingConfigurationVM>
    {
        public ModifySingeSheathingConfigurationVmRepository(
            SheathingConfigurationVM item,
            string pathToConfigs) : base(
            item, pathToConfigs)
        {
            // The item is filled as soon as the repository holds it, before any save.
            OnDeserializedFillNeededData(item);
        }

        /// <summary>
        /// The saved configuration is filled as the first one is, so one saved as new (Save As,
        /// New) shows the division profiles too.
        /// </summary>
        public override void Persist(SheathingConfigurationVM configuration)
        {
            base.Persist(configuration);
            OnDeserializedFillNeededData(configuration);
        }

        /// <summary>
        /// Builds the profile list from the current document and adds a none entry with UID -1 at
        /// its end. It then hands both lists to
        /// SheathingSettingsConfigurationRepository.FillNeededData. Any exception is discarded, and
        /// the item keeps whatever was filled before it.
        /// </summary>
        public static void OnDeserializedFillNeededData(SheathingConfigurationVM item)
        {
            try
            {
                var divisionProfileTypes =
                    PartSplitCalculationUtils.GetAvailableDivisionProfiles(GLOBAL_SETTINGS.DocumentStatic);

                var availableDivisionProfiles =
                    divisionProfileTypes.Select(x => new Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes.SerializedType(x)).ToList();

                availableDivisionProfiles.Add(new Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes.SerializedType
                {
                    TypeName = "-- None --",
                    TypeUID = "-1"
                });

                SheathingSettingsConfigurationRepository.FillNeededData(availableDivisionProfiles, divisionProfileTypes, item);
            }
            catch
            {
            }
        }
    }
}
