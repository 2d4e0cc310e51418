/*
 * Loads and saves dimensioning configurations from a folder of XML files tied to a Revit document,
 * and patches each configuration as it is read back. GetRepository creates the target folder if it
 * is missing. If the folder holds no XML file, it copies every configuration it can read from a
 * component-library folder into it. GetDefaultConfiguration builds on GetRepository. After each
 * load, AfterDeserialize refreshes dimension types, adds standard rules a configuration lacks, and
 * turns off measure joining for grid and level rules.
 */
using MideLia.Common.ValueProviders.Implementations;
using MideLia.Common.ValueProviders.Interfaces;
using MideLia.CollectionExtensions;
using MideLia.ElementUtils;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Exceptions;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Factories;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using MideLia.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Utilities.AppDomainUtils;
using System;
using System.IO;
using System.Linq;

namespace MideLia.Revit.FramingExtensions4D.Classes.Dimensions
{
    public class SmartDimensionConfigurationRepository : ConfigurationFileRepository<MeasureConfiguration>
    {
        private readonly Autodesk.Revit.DB.Document _doc;

        /// <summary>
        /// Name that GetDefaultConfiguration tries first; if that lookup throws or yields null, the
        /// first stored configuration is used instead.
        /// </summary>
        private static string _defaultConfigurationName = "Default Configuration";
        private  MeasureConfigurationRefreshDimensionTypesHelper _refreshConfigurationHelper;
  
        public SmartDimensionConfigurationRepository(string path, Autodesk.Revit.DB.Document doc) : base(new QuickProvider<string>(path))
        {
            _doc = doc;
            _refreshConfigurationHelper = new MeasureConfigurationRefreshDimensionTypesHelper(_doc);
        }

        public static SmartDimensionConfigurationRepository GetRepository(Autodesk.Revit.DB.Document doc)
        {
            return GetRepository(doc, GetPath());
        }

        public static SmartDimensionConfigurationRepository GetRepository(Autodesk.Revit.DB.Document doc, string path)
        {
            
            var rep = new SmartDimensionConfigurationRepository(path, doc);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            // Seeding happens only when the folder has no XML file at all, so a folder with even
            // one configuration is left as it is.
            if (!Directory.GetFiles(path, "*.xml").Any())
            {
                var defRep = new SmartDimensionConfigurationRepository(Path.Combine(
                               ConfigAppDomain.GetComponentLibaryPath(), ConfigAppDomain.GetComponentLibraryUnitType(), "Smart Dimensions"), doc);
                // A failure while reading or saving the defaults is swallowed, so configurations
                // saved before the failure stay and the repository is still returned, possibly
                // empty.
                try
                {
                    foreach (var conf in defRep.Get())
                    {
                        rep.Save(conf);
                    }
                }
                catch
                {

                }

            }

            return rep;
        }

        /// <summary>
        /// True only when the folder exists and holds at least one *.xml file; it does not check
        /// that any file deserializes.
        /// </summary>
        public static bool HasConfigurations(string path)
        {
            if (!Directory.Exists(path))
            {
                return false;
            }
            if (!Directory.GetFiles(path, "*.xml").Any())
            {
                return false;
            }

            return true;
        }
        public static string GetPath()
        {
            return GetPathToFrameDimensioningNewConfigurationsMainFolder(true);
        }


        public static MeasureConfiguration GetDefaultConfiguration(Autodesk.Revit.DB.Document doc)
        {
            MeasureConfiguration measureConfiguration = null;
            var conf = GetRepository(doc);
           
            try
            {
                measureConfiguration = conf.Get(_defaultConfigurationName).Value;
            }
            catch 
            { 
            
            }

            // When the named lookup threw or gave null, fall back to the first configuration in
            // repository order; this is null if the folder has none.
            if (measureConfiguration == null)
            {
                measureConfiguration = conf.Get().FirstOrDefault();
            }

            return measureConfiguration;
        }

        public static string GetPathToFrameDimensioningNewConfigurationsMainFolder(bool appendMetricIperial = false)
        {
            if (appendMetricIperial)
            {
                return System.IO.Path.Combine(ConfigurationRepositoryPathUtils.GetPathToCommonToolFolder(), "Shop Drawing Configurations", "Smart Dimensions", GLOBAL_PARAMETERS.CONF_PREFIX);
            }
            return System.IO.Path.Combine(ConfigurationRepositoryPathUtils.GetPathToCommonToolFolder(), "Shop Drawing Configurations", "Smart Dimensions");
        }


        /// <summary>
        /// Objects that are not a MeasureConfiguration pass through unchanged. The refresh runs
        /// first, so rules added by AddStructuralFrmingDim2IfMissing are not passed to this refresh
        /// call, and the grid and level join flag is cleared last, after any additions.
        /// </summary>
        protected override void AfterDeserialize<T>(T config) 
        {
            if(config != null)
            {
                var coreConfig = config as MeasureConfiguration;

                if (coreConfig != null)
                { 
                    _refreshConfigurationHelper?.Refresh(coreConfig, _doc);
                    AddStructuralFrmingDim2IfMissing(coreConfig);
                    DisableLevelsAndGridsJoining(coreConfig);
                }
            }
        }

        /// <summary>
        /// Applies JoinMeasures = false to rules in the Grids or Levels category; an exception is
        /// swallowed.
        /// </summary>
        private void DisableLevelsAndGridsJoining(MeasureConfiguration conf)
        {
            try
            {
                conf.Rules.Where(r => r.Category == (int)Autodesk.Revit.DB.BuiltInCategory.OST_Grids || r.Category == (int)Autodesk.Revit.DB.BuiltInCategory.OST_Levels).ForEachExt(r => r.CommonDetails.JoinMeasures = false);
            }
            catch
            { 

            }
        }

        /// <summary>
        /// Mutates the rule list in place, so if a step throws, the changes made before it remain
        /// and the later steps are skipped.
        /// </summary>
        private static void AddStructuralFrmingDim2IfMissing(MeasureConfiguration conf)
        {
            try
            {
                // Acts only when there is exactly one Structural Framing rule: that rule is
                // renamed Dim 1 and a new Dim 2 rule with standard views goes right after it. Zero
                // or several such rules are left alone.
                if (conf.Rules.Count(x => x.Category == (int)Autodesk.Revit.DB.BuiltInCategory.OST_StructuralFraming) == 1)
                {
                    var str = new MeasureRule(DefaultMeasureConfigurationFactory.GetStandardAvailableViews())
                    {
                        Name = "Structural Framing (Dim 2)",
                        Category = (int)Autodesk.Revit.DB.BuiltInCategory.OST_StructuralFraming
                    };

                    var i = conf.Rules.FindIndex(x => x.Category == (int)Autodesk.Revit.DB.BuiltInCategory.OST_StructuralFraming);
                    conf.Rules[i].Name = "Structural Framing (Dim 1)";
                    conf.Rules.Insert(i + 1, str);
                }

                // A single GroupId 1 rule grows to three, for example [A, P, B] with P in group 1
                // becomes [A, P (Dim 1), Dim 2, Dim 3, B].
                if (conf.Rules.Count(x => x.GroupId == 1) == 1)
                {
                    var pointStalkLeft = new MeasureRule(DefaultMeasureConfigurationFactory.GetPointBasedDetailsAvailableViews())
                    {
                        Name = "Point & Face Based Details  (Dim 3)",
                        GroupId = 1,
                        IsPointBased = true
                    };
                    var i = conf.Rules.FindIndex(x => x.GroupId == 1);
                    conf.Rules[i].Name = "Point & Face Based Details  (Dim 1)";

                    // Dim 3 is inserted first at i + 1, and inserting Dim 2 at the same index then
                    // pushes Dim 3 back, giving Dim 1, Dim 2, Dim 3.
                    conf.Rules.Insert(i + 1, pointStalkLeft);

                    var pointStalkRight = new MeasureRule(DefaultMeasureConfigurationFactory.GetPointBasedDetailsAvailableViews())
                    {
                        Name = "Point & Face Based Details  (Dim 2)",
                        GroupId = 1,
                        IsPointBased = true
                    };

                    conf.Rules.Insert(i + 1, pointStalkRight);

                }

                // After the block above the group holds three rules, so this runs only for
                // configurations that already had exactly two group-1 rules.
                if(conf.Rules.Count(x=>x.GroupId == 1) == 2)
                {
                    var pointStalk2 = new MeasureRule(DefaultMeasureConfigurationFactory.GetPointBasedDetailsAvailableViews())
                    {
                        Name = "Point & Face Based Details  (Dim 3)",
                        GroupId = 1,
                        IsPointBased = true
                    };

                    var i = conf.Rules.FindIndex(x => x.GroupId == 1);

                    // The name must match exactly, spacing included; if no rule has it, Dim 3 goes
                    // right after the first group-1 rule.
                    var i2 = conf.Rules.FindIndex(x => x.GroupId == 1 && x.Name == "Point & Face Based Details  (Dim 2)");

                    var n = i2 != -1 ? i2 : i;


                    conf.Rules.Insert(n + 1, pointStalk2);
                }


                // The factory's Rebar rule is appended at the end only when no rule has the Rebar
                // category.
                if (!conf.Rules.Any(x => x.Category == (int)Autodesk.Revit.DB.BuiltInCategory.OST_Rebar))
                {
                    conf.Rules.Add(DefaultMeasureConfigurationFactory.GetRebarRule(DefaultMeasureConfigurationFactory.GetStandardAvailableViews()));
                }
            }
            catch
            { 
            
            }
        }
    }



    
}
