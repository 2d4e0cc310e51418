/*
 * Loads part configuration view models from disk through a generic repository, seeds a default one
 * when none exist, and fills each loaded item with document-dependent sheathing layout data.
 * GetRepository is the entry point: it constructs the repository, persists and reloads a default
 * if the list is empty, then fills the loaded items. The same fill also runs from the hook the
 * base calls after reading all configurations. Lookup by layer config first resolves a name from a
 * stored GUID.
 */
using Ac.Mui;
using MideLia.Repository.Common;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using MideLia.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies;
using MideLia.Revit.FramingExtensions4D.Classes.Roof.HipValley;
using MideLia.Repository.Repositories.Implementations;
using Autodesk.Revit.DB;
using Castle.Core.Internal;
using System.Collections.Generic;
using System.Linq;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.PartConfiguration
{
    public class PartConfigurationVmRepository : GenericRepository<PartConfigurationVM>
    {
        /// <summary>
        /// Private, so callers obtain instances only through GetRepository, which adds the seeding
        /// and fill steps.
        /// </summary>
        private PartConfigurationVmRepository() : base(true)
        {
        }

        private void CheckIfAnyAvailable()
        {
            // Reloads after persisting so Configurations is read again and includes the saved
            // default.
            if (!Configurations.Any())
            {
                var defaultConfig = GetDefaultConfigThenEmpty();
                defaultConfig.Persist("");
                ReLoad();
            }
        }

        public static PartConfigurationVmRepository GetRepository()
        {
            var result = new PartConfigurationVmRepository();
            result.CheckIfAnyAvailable();
            FilllConfigurationsDataAfterReadFromDisk(result.Configurations);
            return result;
        }

        protected override IEnumerable<DeserializedObjectFromFile<PartConfigurationVM>>
            OnAllConfigurationsWasReadFromRepository(
                IEnumerable<DeserializedObjectFromFile<PartConfigurationVM>> configs)
        {

            FilllConfigurationsDataAfterReadFromDisk(configs);
            return configs;
        }

        public static void FilllConfigurationsDataAfterReadFromDisk(
            IEnumerable<DeserializedObjectFromFile<PartConfigurationVM>> configurations)
        {
            // Any exception from the document lookup or per-item filling is swallowed. Items
            // handled before the failure keep their new values, and later ones stay as they were
            // read.
            try
            {
                var doc = GLOBAL_SETTINGS.DocumentStatic;
                var divisionProfileTypes = PartSplitCalculationUtils.GetAvailableDivisionProfiles(doc);
                var availableDivisionProfiles = divisionProfileTypes.Select(x => new SerializedType(x))
                    .ToList();
                // Appended after the real profiles so the list always offers a "none" choice,
                // marked by TypeUID "-1". This one list instance is then shared by every
                // configuration.
                availableDivisionProfiles.Add(new SerializedType()
                {
                    TypeName = Localization.GetString("globalListItemNone", "-- None --"),
                    TypeUID = "-1"
                });
                configurations.ForEach(x =>
                {
                    // These visibility flags are not taken from file: the first-sheet flag follows
                    // a global setting and vertical split options are always shown.
                    x.Item.SheatingLayoutSettings.CompleateFirstSheetVisible = GLOBAL_SETTINGS.OPEN_ALL_TREE;
                    x.Item.SheatingLayoutSettings.VerticalSplitOptionsVisible = true;
                    x.Item.SheatingLayoutSettings.AvailableDivisionProfiles = availableDivisionProfiles;
                    // Receives the raw document types, not the serialized list, so the none entry
                    // plays no part in resolving the stored horizontal and vertical profiles.
                    HipValleyTypeValidation.FindAndSetType(x.Item.SheatingLayoutSettings.HorizontalDivisionProfile,
                        divisionProfileTypes);
                    HipValleyTypeValidation.FindAndSetType(x.Item.SheatingLayoutSettings.VerticalDivisionProfile,
                        divisionProfileTypes);
                    x.Item.SheatingLayoutSettings.UpdateTypeInfo(doc);
                });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns a new, unsaved object on each call with a fixed GUID and the predefined flag, so
        /// the seeded default always has the same identity.
        /// </summary>
        public static PartConfigurationVM GetDefaultConfigThenEmpty()
        {
            var initConfig = new PartConfigurationVM();
            initConfig.ConfigurationName = "Default Configuration";
            initConfig.GUID = "6EA1B26B-37FE-482B-B1E6-39F32D67C063";
            initConfig.IsPedefinedConfig = true;

            return initConfig;
        }

        public override string GetPath()
        {
            return GLOBAL_PARAMETERS.GetSplitPartsConfigPath();
        }

        /// <summary>
        /// When a GUID is set, resolves the name from it and writes that name back onto the layer
        /// config, then looks up by name. If no configuration has that GUID, First throws, the
        /// inner catch swallows it, and the stored name is used unchanged. Any failure in the name
        /// lookup, including a null layer config, returns null.
        /// </summary>
        public PartConfigurationVM GetConfiguration(Frame.Layers.HostObjectLayerConfigVM layerConfigVM)
        {
            try
            {
                try
                {
                    if (!string.IsNullOrWhiteSpace(layerConfigVM.SheathingConfigurationGUID))
                    {
                        layerConfigVM.SheathingConfigurationName = base.Configurations.First(x =>
                            x.Item.GUID == layerConfigVM.SheathingConfigurationGUID).Item.ConfigurationName;
                    }
                }
                catch
                {
                }

                return base.GetConfiguration(layerConfigVM.SheathingConfigurationName);
            }
            catch
            {
            }

            return null;
        }
    }
}
