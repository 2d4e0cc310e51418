/*
 * Loads join configurations from an XML path, narrows them to one opening-to-opening join type and
 * marks each with a validity flag for the current material. Callers normally go through
 * GetRepository, which sets the material type, beam cache and join type and then reloads.
 * AfterReload reads those three values, so they must be in place first. GetAllJoinConfigsFull
 * wraps that call to return the configuration list directly.
 */
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.CommonControls.Filtering.Interfaces;
using MideLia.CompoundStructureExtentions;
using MideLia.CompoundStructureExtentions.Conversions;
using MideLia.ElementExtentions;
using MideLia.Repository.Common;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.BeamSchedules;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Metadata;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.SimpleOpenings;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using MideLia.Geometry;
using Autodesk.Revit.DB.Structure;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel
{
    public class JoinedOpeningConfigRepository<T> : XmlConfigurationRepositoryBase<T>
           where T : JoinedOpeningConfig
    {
        /// <summary>
        /// Public fields read by AfterReload; set them before a reload so the filter and validation
        /// use them.
        /// </summary>
        public StructuralMaterialType CurrentMaterialType;
        public OpeningOpeningJoinType CurrentJoinType;

        /// <summary>
        /// Starts as an empty cache; GetRepository replaces it with the caller's cache.
        /// </summary>
        public BeamTypesCahce GlobalBeams = new BeamTypesCahce();

        public JoinedOpeningConfigRepository(string path, bool createDirecotryIfNotExists = true) : base(path,
            createDirecotryIfNotExists)
        {
        }
        
        
       
        public void LoadDefaultConfigIfNoConfiguraionsFound()
        {
        }

        public override void  AfterReload()
        {
            try
            {
                    // The current items are copied to a list and wrapped in a deferred Where, so
                    // the join-type filter runs over that snapshot each time Configurations is
                    // enumerated. If this throws, the unfiltered configurations remain.
                    Configurations = Configurations.ToList().Where(x => x.Item.JoinType == CurrentJoinType);
            }
            catch
            {
            }

            try
            {
                    foreach (var item in Configurations)
                    {
                        // Validity is recomputed only for wood, steel and precast concrete; for
                        // any other material IsValid keeps whatever value it already had.
                        if (CurrentMaterialType == StructuralMaterialType.Wood
                            || CurrentMaterialType == StructuralMaterialType.Steel
                            || CurrentMaterialType == StructuralMaterialType.PrecastConcrete)
                        {
                            // Checks the configuration's opening types against the shared beam
                            // cache and the types filter that cache last saw. An exception stops
                            // the loop and leaves later items unchecked.
                            item.Item.IsValid = item.Item.IsAllOpeningTypesValid(
                                CurrentMaterialType, GlobalBeams, GlobalBeams.LastSeenTypesFilter); 
                        }
                    }
            }
            catch
            {
            }
        }
        
        
        /// <summary>
        /// Creates a new, already reloaded repository on every call and returns its configuration
        /// list.
        /// </summary>
        public static List<JoinedOpeningConfig> GetAllJoinConfigsFull(
            FrameConfigurationData confData, StructuralMaterialType mt, BeamTypesCahce beamCache)
        {
            var confMan = JoinedOpeningConfigRepository<JoinedOpeningConfig>.GetRepository(confData, mt, beamCache);
            return confMan.GetConfigBaseInfo(false);
        }
        
        public static  JoinedOpeningConfigRepository<JoinedOpeningConfig> GetRepository(FrameConfigurationData confData, StructuralMaterialType mt
            , BeamTypesCahce beamCache)
        {
            // The path comes from JoinedOpeningConfig.GetPath for confData, and the directory is
            // created if it is missing.
            var repo = new JoinedOpeningConfigRepository<JoinedOpeningConfig>(
                JoinedOpeningConfig.GetPath(confData, true), true);
            // All three values are assigned before ReLoad because AfterReload filters by
            // CurrentJoinType and validates with CurrentMaterialType and GlobalBeams.
            repo.CurrentMaterialType = mt;
            repo.GlobalBeams = beamCache;
            repo.CurrentJoinType = confData.OpeningToOpeningJoinType;
            repo.ReLoad();
            return repo;
         
        }
    }
}
