/*
 * Loads the sheathing configurations from the split sheathing parts folder and prepares each one
 * for the form. GetRepository is the only way to build one from outside the class, and it saves a
 * predefined default when nothing was read. After every read, the base class hands the
 * configurations to the read hook, which fills each with the document's division profile types,
 * visibility flags and type info. GetConfiguration resolves a layer configuration to its sheathing
 * configuration by GUID first, then by name.
 */
using MideLia.Repository.Common;
using MideLia.Repository.Repositories.Implementations;
using MideLia.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies;
using MideLia.Revit.FramingExtensions4D.Classes.Roof.HipValley;
using MideLia.Revit.FramingExtensions4D.Classes.Roof.Settings;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using MideLia.Revit.FramingExtensions4D.Forms.TaskPaneUserControls.SplitOptionPaneUI;
using Autodesk.Revit.DB;
using Castle.Core.Internal;
using System.Collections.Generic;
using System.Linq;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using MideLia.Revit.FramingExtensions4D.Frame.Layers;
using Ac.Mui;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    public class SheathingSettingsConfigurationRepository : GenericRepository<SheathingConfigurationVM>
    {
        
        /// <summary>
        /// Private, so callers go through GetRepository and always get the default-configuration
        /// check.
        /// </summary>
        private SheathingSettingsConfigurationRepository() : base(true)
        {
        }


        public static SheathingSettingsConfigurationRepository GetRepository()
        {
            var repo = new SheathingSettingsConfigurationRepository();
            repo.CheckIfAnyAvailable();
            return repo;
        }

        



        /// <summary>
        /// When nothing was read, the default configuration is saved and the repository reloads, so
        /// Configurations then holds at least that one, provided the save succeeds.
        /// </summary>
        private void CheckIfAnyAvailable()
        {
            if (!Configurations.Any())
            {
                var config = GetDefaultConfigThenEmpty();
                config.Persist();
                ReLoad();
            }
        }


        /// <summary>
        /// Hook the base class calls after reading the files; the configurations are filled in
        /// place and the same sequence is returned.
        /// </summary>
        protected override IEnumerable<DeserializedObjectFromFile<SheathingConfigurationVM>> OnAllConfigurationsWasReadFromRepository(IEnumerable<DeserializedObjectFromFile<SheathingConfigurationVM>> configs)
        {
            FilllConfigurationsDataAfterReadFromDisk(configs);
            return configs;
        }
        

        /// <summary>
        /// One profile list is built per read, and the same list instance is given to every
        /// configuration and layer, so a change made to it in one place shows in all. Exceptions
        /// are discarded, which can leave later configurations unfilled.
        /// </summary>
        private static void FilllConfigurationsDataAfterReadFromDisk(IEnumerable<DeserializedObjectFromFile<SheathingConfigurationVM>> configurations)
        {
            try
            {
                var divisionProfileTypes =
                    PartSplitCalculationUtils.GetAvailableDivisionProfiles(GLOBAL_SETTINGS.DocumentStatic);

                var availableDivisionProfiles = 
                    divisionProfileTypes.Select(x => new Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes.SerializedType(x)).ToList();

                // The none entry takes a localized caption, falling back to the literal text, has
                // UID -1, and is placed after the real types.
                availableDivisionProfiles.Add(new Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes.SerializedType
                {
                    TypeName = Localization.GetString("globalListItemNone", "-- None --"),
                    TypeUID = "-1"
                });


                configurations.ForEach(x =>
                {
                    FillNeededData(availableDivisionProfiles, divisionProfileTypes, x.Item);
                });
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Fills one configuration in three steps: visibility flags, then profile choices, then
        /// type lookups, giving all four layers the same values. Any exception ends the remaining
        /// steps and is discarded, so a configuration can come out partly filled.
        /// </summary>
        public static void FillNeededData(List<SerializedType> availableDivisionProfiles, List<FamilySymbol> divisionProfileTypes, SheathingConfigurationVM config)
        {
            try
            {
                // Both expand flags of every layer follow GLOBAL_SETTINGS.OPEN_ALL_TREE, so any
                // stored values for them are overwritten on each fill.
                config.SheatingLayoutSettings.InnerSheathing.FirstLayer.CompleateFirstSheetVisible =
                    GLOBAL_SETTINGS.OPEN_ALL_TREE;
                config.SheatingLayoutSettings.InnerSheathing.FirstLayer.VerticalSplitOptionsVisible =
                    GLOBAL_SETTINGS.OPEN_ALL_TREE;

                config.SheatingLayoutSettings.InnerSheathing.SecondLayer.CompleateFirstSheetVisible =
                    GLOBAL_SETTINGS.OPEN_ALL_TREE;
                config.SheatingLayoutSettings.InnerSheathing.SecondLayer.VerticalSplitOptionsVisible =
                    GLOBAL_SETTINGS.OPEN_ALL_TREE;

                config.SheatingLayoutSettings.OuterSheathing.FirstLayer.CompleateFirstSheetVisible =
                    GLOBAL_SETTINGS.OPEN_ALL_TREE;
                config.SheatingLayoutSettings.OuterSheathing.FirstLayer.VerticalSplitOptionsVisible =
                    GLOBAL_SETTINGS.OPEN_ALL_TREE;

                config.SheatingLayoutSettings.OuterSheathing.SecondLayer.CompleateFirstSheetVisible =
                    GLOBAL_SETTINGS.OPEN_ALL_TREE;
                config.SheatingLayoutSettings.OuterSheathing.SecondLayer.VerticalSplitOptionsVisible =
                    GLOBAL_SETTINGS.OPEN_ALL_TREE;

                // All four layers share the caller's list object, not copies.
                config.SheatingLayoutSettings.InnerSheathing.FirstLayer.AvailableDivisionProfiles = availableDivisionProfiles;
                config.SheatingLayoutSettings.InnerSheathing.SecondLayer.AvailableDivisionProfiles = availableDivisionProfiles;
                config.SheatingLayoutSettings.OuterSheathing.FirstLayer.AvailableDivisionProfiles = availableDivisionProfiles;
                config.SheatingLayoutSettings.OuterSheathing.SecondLayer.AvailableDivisionProfiles = availableDivisionProfiles;


                // Each of the eight horizontal and vertical division profile fields is passed,
                // with the document's profile types, to HipValleyTypeValidation.FindAndSetType.
                HipValleyTypeValidation.FindAndSetType(config.SheatingLayoutSettings.InnerSheathing.FirstLayer.HorizontalDivisionProfile, divisionProfileTypes);
                HipValleyTypeValidation.FindAndSetType(config.SheatingLayoutSettings.InnerSheathing.FirstLayer.VerticalDivisionProfile, divisionProfileTypes);
                HipValleyTypeValidation.FindAndSetType(config.SheatingLayoutSettings.InnerSheathing.SecondLayer.HorizontalDivisionProfile, divisionProfileTypes);
                HipValleyTypeValidation.FindAndSetType(config.SheatingLayoutSettings.InnerSheathing.SecondLayer.VerticalDivisionProfile, divisionProfileTypes);

                HipValleyTypeValidation.FindAndSetType(config.SheatingLayoutSettings.OuterSheathing.FirstLayer.HorizontalDivisionProfile, divisionProfileTypes);
                HipValleyTypeValidation.FindAndSetType(config.SheatingLayoutSettings.OuterSheathing.FirstLayer.VerticalDivisionProfile, divisionProfileTypes);
                HipValleyTypeValidation.FindAndSetType(config.SheatingLayoutSettings.OuterSheathing.SecondLayer.HorizontalDivisionProfile, divisionProfileTypes);
                HipValleyTypeValidation.FindAndSetType(config.SheatingLayoutSettings.OuterSheathing.SecondLayer.VerticalDivisionProfile, divisionProfileTypes);

                // UpdateTypeInfo runs last, after the profile fields have gone through
                // FindAndSetType, and reads from the static document.
                config.SheatingLayoutSettings.InnerSheathing.FirstLayer.UpdateTypeInfo(GLOBAL_SETTINGS.DocumentStatic);
                config.SheatingLayoutSettings.InnerSheathing.SecondLayer.UpdateTypeInfo(GLOBAL_SETTINGS.DocumentStatic);
                config.SheatingLayoutSettings.OuterSheathing.FirstLayer.UpdateTypeInfo(GLOBAL_SETTINGS.DocumentStatic);
                config.SheatingLayoutSettings.OuterSheathing.SecondLayer.UpdateTypeInfo(GLOBAL_SETTINGS.DocumentStatic);
            }
            catch
            {
                // ignored
            }
        }
        

        /// <summary>
        /// Builds the predefined default with a fixed name and a fixed GUID, so every default
        /// created this way has the same identifier. It is not saved here.
        /// </summary>
        public static SheathingConfigurationVM GetDefaultConfigThenEmpty()
        {
            var config = new SheathingConfigurationVM();
            config.ConfigurationName = "Default Configuration";
            config.GUID = "6EA1B26B-37FE-482B-B1E6-39F32D67C063";
            config.IsPedefinedConfig = true;
            return config;
        }

        /// <summary>
        /// Folder path handed to the base repository, taken from GLOBAL_PARAMETERS.
        /// </summary>
        public override string GetPath()
        {
            return GLOBAL_PARAMETERS.GetSplitSheathingPartsConfigPath();
        }


        /// <summary>
        /// Returns null when the layer ends up with no name or anything throws; otherwise the
        /// lookup goes by name through the other overload.
        /// </summary>
        public SheathingConfigurationVM GetConfiguration(HostObjectLayerConfigVM layerConfigVM)
        {
            SheathingConfigurationVM result = null;

            try
            {
                try
                {
                    // A nonblank GUID overwrites the layer's stored name with the matching
                    // configuration's name, as a side effect on layerConfigVM. When no
                    // configuration matches, the name becomes null, and the method then returns
                    // null.
                    if (!string.IsNullOrWhiteSpace(layerConfigVM.SheathingConfigurationGUID))
                    {
                        layerConfigVM.SheathingConfigurationName = Configurations
                            .FirstOrDefault(x => x.Item.GUID == layerConfigVM.SheathingConfigurationGUID)?.Item
                            .ConfigurationName;
                    }
                }
                catch { }

                // Also reached when the GUID was blank, in which case the existing name is used as
                // it is.
                if (string.IsNullOrEmpty(layerConfigVM.SheathingConfigurationName))
                {
                    return result;
                }

                return GetConfiguration(layerConfigVM.SheathingConfigurationName);
            }
            catch { }

            return result;
        }
        
    }
}
