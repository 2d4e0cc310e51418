/*
 * Loads and keeps the saved custom join configurations for one join identity, reading them from a
 * folder chosen from that identity. GetCustomJoinRepository builds the repository, loads it
 * through Init, and, when nothing was found, first tries SeparateCustomJoinsFromTFolderMigrator to
 * bring over matching configurations from the T-join trimmer folder. After that it makes sure the
 * predefined default configuration exists and reloads. Each read passes through
 * OnAllConfigurationsWasReadFromRepository, which fills missing trimmer data and stamps the
 * repository's identity onto every configuration. GetPathToConfigs maps the identity to a folder
 * name, creates the folder on first use and moves older top-level XML files into Metric and
 * Imperial subfolders.
 */
using MideLia.CollectionExtensions;
using MideLia.Repository.Common;
using MideLia.Repository.Repositories.Implementations;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.UserControls;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Forms.MarkupExtensions;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using MideLia.Revit.WPFStyles.ObservableCollections;
using MideLia.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;


namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public class CustomJoinVmRepository : GenericRepository<CustomJoinVm>
    {
        /// <summary>
        /// Static and shared by every repository. It is assigned only inside
        /// GetDefaultConfigThenEmpty, and CheckIfAnyAvailable compares configuration names against
        /// it after a migration.
        /// </summary>
        public static string DefaultConfigurationName;

        /// <summary>
        /// Chooses the folder through GetPath, is stamped onto every loaded configuration, and
        /// tells the migrator which positions are valid.
        /// </summary>
        public CustomJoinTypeIdentity Identity { get; set; }

        /// <summary>
        /// Private, so instances come only from GetCustomJoinRepository, which sets Identity and
        /// loads the configurations.
        /// </summary>
        private CustomJoinVmRepository() : base(false)
        {
        }

        public static CustomJoinVmRepository GetCustomJoinRepository(CustomJoinTypeIdentity customJoinIdentity)
        {
            // Identity is set before Init and before the availability check, because GetPath and
            // the migrator both read it.
            var res = new CustomJoinVmRepository {Identity = customJoinIdentity};
            res.Init();

            res.CheckIfAnyAvailable();


            return res;
        }

        /// <summary>
        /// Runs its work only when the load found no configuration, so an existing, non-empty
        /// folder is never changed here.
        /// </summary>
        private void CheckIfAnyAvailable()
        {
            if (!Configurations.Any())
            {
                // True only when at least one configuration from the T-join trimmer folder passed
                // validation and was persisted for this identity.
                var doMigration = new SeparateCustomJoinsFromTFolderMigrator().OnEmptyRepository(this);
                if (doMigration)
                {
                    ReLoad();
                    // A copied configuration may already carry the default name. The predefined
                    // default is added only when none of the loaded configurations has that name.
                    if (Configurations.All(x => x.Item.ConfigurationName != DefaultConfigurationName))
                    {
                        GetDefaultConfigThenEmpty(Identity).Persist();
                    }
                }
                else
                {
                    GetDefaultConfigThenEmpty(Identity).Persist();
                }

                // Reload so Configurations holds whatever was just persisted, whether migrated
                // copies, the default, or both.
                ReLoad();
            }
        }

        /// <summary>
        /// The saved setups of the identity as a frame's join editor offers them: each converted
        /// to a connection, its items without a type getting the types of lookupTypesFrom.
        /// </summary>
        public static List<CustomConnectionBaseBase> GetConnections(CustomJoinTypeIdentity identity, CustomConnectionBaseBase lookupTypesFrom)
        {
            return GetCustomJoinRepository(identity).Configurations
                .Select(x => CustomConnectionToConnectionWithTypesConverter.ConvertToWithTypes(x.Item, lookupTypesFrom)).ToList();
        }

        /// <summary>
        /// Builds a new, unsaved configuration with a fixed GUID and name; the caller must Persist
        /// it. As a side effect it sets the static DefaultConfigurationName. Ridge-like identities
        /// with two predefined positions, and stepped ridges placed as studs, get one item on
        /// ExternalSide1. Every other identity gets two Standard items with depth taken by layer,
        /// the second turned 90 degrees to the internal rotated position.
        /// </summary>
        public static CustomJoinVm GetDefaultConfigThenEmpty(CustomJoinTypeIdentity identity)
        {
            var c = new CustomJoinVm();
            DefaultConfigurationName = "Default Configuration";
            c.ConfigurationName = DefaultConfigurationName;
            c.GUID = "6EA1B26B-37FE-482B-B1E6-39F32D67C063";
            c.IsPedefinedConfig = true;
            c.Items = new ObservableCollectionEx<ItemInJoinVm>();
            if (identity.IsRidgeLikeWithTwoPredefinedPositions() || identity.IsCrippleRidgePlacesAsStud())
            {
                c.Items.Add(new ItemInJoinVm {Count = 1, Position = JoinItemPossition.ExternalSide1});
            }
            else
            {
                c.Items.Add(new ItemInJoinVm()
                {
                    Count = 1,
                    Position = JoinItemPossition.Standart,
                    DepthByLayer = true
                });
                c.Items.Add(new ItemInJoinVm()
                {
                    Count = 1,
                    Position = JoinItemPossition.Standart,
                    Rotate90 = true,
                    RotatedPosition = JoinItemRotatedPositionType.Internal,
                    DepthByLayer = true
                });
            }

            c.Identity = identity;

            return c;
        }

        /// <summary>
        /// Delegates to GetPathToConfigs, so asking for the path can also create the folder and run
        /// the Metric/Imperial file move.
        /// </summary>
        public override string GetPath()
        {
            return GetPathToConfigs(Identity);
        }


        /// <summary>
        /// Two independent passes, each in its own try, so a failure in the trimmer-data pass does
        /// not stop the identity pass. If any configuration lacks Item or Items, the SelectMany
        /// enumeration throws and the catch ends the first pass. The same sequence that came in is
        /// returned.
        /// </summary>
        protected override IEnumerable<DeserializedObjectFromFile<CustomJoinVm>> OnAllConfigurationsWasReadFromRepository(IEnumerable<DeserializedObjectFromFile<CustomJoinVm>> configs)
        {
            try
            {
                // Items read without trimmer data get a fresh TrimmerData, so later code can read
                // it without a null check.
                configs.SelectMany(c => c?.Item?.Items).Where(it => it.TrimmerData == null).ForEachExt(it => { it.TrimmerData = new TrimmerData(); });
            }
            catch
            {
            }

            try
            {
                configs.ForEachExt(c =>
                {
                    // Loaded configurations take the repository's identity instead of whatever was
                    // stored with them; nothing is assigned while Identity is null.
                    if (c?.Item != null && Identity != null)
                    {
                        c.Item.Identity = Identity;
                    }
                });
            }
            catch
            {
            }

            return configs;
        }

        /// <summary>
        /// The checks run in order and the first one that holds picks the folder name. For example,
        /// an identity for which both IsCrippleRidgePlacesAsStud and IsRidge hold goes to "Stepped
        /// Ridge". A header/sill identity whose StudType is none of the three listed cases keeps
        /// "Invalid". Identities matching no check use "F", or "L"/"T" by connection type.
        /// </summary>
        public static string GetPathToConfigs(CustomJoinTypeIdentity identity)
        {
            var newOneInvalid = "Invalid";
            if (identity.IsCustomHeadersSills())
            {
                switch (identity.StudType)
                {
                    case StudType.HeaderStud:
                        newOneInvalid = "Header";
                        break;

                    case StudType.SillStud:
                        newOneInvalid = "Sill";
                        break;

                    case StudType.TopSupportHeaderStud:
                        newOneInvalid = "TopSupportHeader";
                        break;
                }
            }
            else if (identity.IsKing())
            {
                newOneInvalid = "King";
            }
            else if (identity.IsTrimmer())
            {
                newOneInvalid = "Trimmer";
            }
            else if (identity.IsSimpleTopBottomTrimmer())
            {
                newOneInvalid = "Top Bottom Trimmer";
            }
            else if (identity.IsJoinedBottomTrimmer())
            {
                newOneInvalid = "Joined Bottom Trimmer";
            }
            else if (identity.IsVerticalAdditional())
            {
                newOneInvalid = "VerticalBlock";
            }
            else if (identity.IsCrippleRidgePlacesAsStud())
            {
                newOneInvalid = "Stepped Ridge";
            }
            else if (identity.IsRidge())
            {
                newOneInvalid = "Ridge";
            }
            else if (identity.IsStud())
            {
                newOneInvalid = "Stud";
            }
            else if (identity.IsPlate())
            {
                newOneInvalid = "Plate";
            }
            else if (identity.IsNogging())
            {
                newOneInvalid = "BNB";
            }
            else
            {
                newOneInvalid = "F";
                if (identity.ConnectionType.IsLJoin())
                {
                    newOneInvalid = "L";
                }
                else if (identity.ConnectionType.IsTJoin())
                {
                    newOneInvalid = "T";
                }
            }

            // The parent of basePath. Older files were kept directly here, and the migration reads
            // them from this folder.
            var folder = Path.Combine(ConfigurationRepositoryPathUtils.GetFramingToolsMainToolFolder(), "CustomFramingJoins", newOneInvalid);

            var basePath = Path.Combine(ConfigurationRepositoryPathUtils.GetFramingToolsMainToolFolder(), "CustomFramingJoins", newOneInvalid, GLOBAL_PARAMETERS.CONF_PREFIX);
            try
            {
                // The migration runs only in the call that creates basePath, so it happens once
                // per folder. If creation or migration throws, the path is still returned.
                if (!Directory.Exists(basePath))
                {
                    Directory.CreateDirectory(basePath);
                    // if Metching folder is created - trying to migrate old configuration there
                    MigrateFromCommonOldFolderToNewSeparateMetricImperial(folder);
                }
            }
            catch
            {
            }

            return basePath;
        }

        /// <summary>
        /// Copies each top-level XML file of the old folder into both the Metric and Imperial
        /// subfolders, then deletes the originals that are present in both. All copies run before any delete.
        /// </summary>
        private static void MigrateFromCommonOldFolderToNewSeparateMetricImperial(string oldPath)
        {
            try
            {
                var metricPath = Path.Combine(oldPath, "Metric");
                var imperialPath = Path.Combine(oldPath, "Imperial");


                InputOutputUtilities.CreateDirectory(metricPath);
                InputOutputUtilities.CreateDirectory(imperialPath);

                var files = Directory.GetFiles(oldPath, "*.xml", SearchOption.TopDirectoryOnly);
                // A file counts as failed only if its copy is absent after the attempt. Copying
                // with overwrite off throws when the target already exists, and the catch then
                // finds it present, so a repeated run still lets the original be deleted.
                var failedFiles = new HashSet<string>();
                foreach (var file in files)
                {
                    try
                    {
                        File.Copy(file, Path.Combine(metricPath, Path.GetFileName(file)), false);
                    }
                    catch
                    {
                        if (!File.Exists(Path.Combine(metricPath, Path.GetFileName(file))))
                        {
                            failedFiles.Add(file);
                        }
                    }
                }


                foreach (var file in files)
                {
                    try
                    {
                        File.Copy(file, Path.Combine(imperialPath, Path.GetFileName(file)), false);
                    }
                    catch
                    {
                        if (!File.Exists(Path.Combine(imperialPath, Path.GetFileName(file))))
                        {
                            failedFiles.Add(file);
                        }
                    }
                }

                foreach (var file in files)
                {
                    try
                    {
                        if (!failedFiles.Contains(file))
                        {
                            File.Delete(file);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }
    }


    #region Repository setting migration

    /// <summary>
    /// Fills an empty repository from configurations that used to be kept in the T-join trimmer
    /// folder. It does this only for nogging, plate and cover/pad stud types, and copies only
    /// configurations whose item positions are allowed for the target identity.
    /// </summary>
    public class SeparateCustomJoinsFromTFolderMigrator
    {
        /// <summary>
        /// True only when the repository is non-null, its stud type was once saved to the T folder,
        /// and at least one configuration was copied.
        /// </summary>
        public bool OnEmptyRepository(CustomJoinVmRepository repository)
        {
            bool result = false;
            if (repository != null && WasStudTypeSavedToTFolder(repository.Identity.StudType))
            {
                if (MigrateConfigurationsFromTFolder(repository))
                {
                    result = true;
                }
            }

            return result;
        }


        private bool MigrateConfigurationsFromTFolder(CustomJoinVmRepository repository)
        {
            var result = false;
            try
            {
                // The identity whose folder held these configurations before; loading it goes
                // through GetCustomJoinRepository like any other repository.
                var trimmerId = new CustomJoinTypeIdentity(WallJoinType.T, true);
                if (Directory.Exists(CustomJoinVmRepository.GetPathToConfigs(trimmerId)))
                {
                    var oldRepo = CustomJoinVmRepository.GetCustomJoinRepository(trimmerId);
                    foreach (var confRaw in oldRepo.Configurations)
                    {
                        // Both checks must pass. A configuration with even one item whose position
                        // or rotated position is not offered for the target identity is skipped
                        // whole.
                        if (ValidateXPosition(confRaw.Item, repository) && ValidateRotatedPosition(confRaw.Item, repository))
                        {
                            var item = confRaw.Item.CloneXML();
                            item.Identity = repository.Identity;
                            item.Persist();

                            // Set on the first persisted copy; later configurations are still
                            // copied.
                            result = true;
                        }
                    }
                }
            }
            catch
            {
            }


            return result;
        }

        /// <summary>
        /// Wraps every JoinItemPossition value in an EnumerationMember and asks the converter which
        /// ones are valid for the target identity. It returns false as soon as any item's Position
        /// is not among them. A configuration with no items passes, and any exception yields false.
        /// </summary>
        private bool ValidateXPosition(CustomJoinVm config, CustomJoinVmRepository repository)
        {
            try
            {
                Array values = Enum.GetValues(typeof(JoinItemPossition));
                List<MultilangEnumerationExtension.EnumerationMember> validationDict = new List<MultilangEnumerationExtension.EnumerationMember>();
                foreach (var enumValue in values)
                {
                    validationDict.Add(new MultilangEnumerationExtension.EnumerationMember {Value = enumValue});
                }

                foreach (var item in config.Items)
                {
                    if (PositionByJoinTypeBindingConverter.GetValidXPositionTypes(repository.Identity, validationDict)
                        .All(x => (JoinItemPossition)x.Value != item.Position)
                    )
                    {
                        return false;
                    }
                }

                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Same check as ValidateXPosition, for rotated positions. Rotate90 is passed per item, so
        /// each item is checked against the set valid for its own rotation. An exception yields
        /// false.
        /// </summary>
        private bool ValidateRotatedPosition(CustomJoinVm config, CustomJoinVmRepository repository)
        {
            try
            {
                Array values = Enum.GetValues(typeof(JoinItemRotatedPositionType));
                var validationDict = new List<MultilangEnumerationExtension.EnumerationMember>();
                foreach (var enumValue in values)
                {
                    validationDict.Add(new MultilangEnumerationExtension.EnumerationMember {Value = enumValue});
                }

                foreach (var item in config.Items)
                {
                    if (RotatedPositionByJoinTypeBindingConverter.GetValidRotatedPositionTypes(repository.Identity, validationDict, item.Rotate90)
                        .All(x => (JoinItemRotatedPositionType)x.Value != item.RotatedPosition))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// True for the three nogging stud types and for any top or bottom plate or top cover or
        /// bottom pad; every other stud type has nothing to migrate.
        /// </summary>
        private bool WasStudTypeSavedToTFolder(StudType studType)
        {
            switch (studType)
            {
                case StudType.NoggingStud:
                case StudType.VerticalNoggingStud:
                case StudType.VerticalFreeNoggingStud:
                    return true;
                default:
                    if (studType.IsTopOrBottomPlate() || studType.IsTopCoverOrBottomPad())
                    {
                        return true;
                    }
                    break;
            }

            return false;
        }
    }

    #endregion
}
