using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using MideLia.Revit.FramingExtensions4D.Forms.FramingMissingTypes;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Details
{
    public static class FrameDetailsConfigurationUtils
    {
        /// <summary>
        /// Looks up the detail type of every group and tab of the configuration among the
        /// project's detail types (by UniqueId, else by names) and writes the found type into the
        /// setting. True when every tab that names a type found it; a type not found is logged
        /// under the configuration's GUID for the missing-types report.
        /// </summary>
        public static bool IsAllTypesValid(FrameDetailsConfiguration configuration, BeamTypesCahce detailTypes)
        {
            var checker = new TypesChecker(null);
            bool allFound = true;
            foreach (VerticalHolesInfo info in GetAllTabs(configuration).Where(x => !string.IsNullOrEmpty(x.TypeName)))
            {
                if (checker.FindAndSetType(detailTypes, (StructuralMaterialType)info.MaterialClass, info, false) == null)
                {
                    allFound = false;
                    FramingMissingTypesErrorLoger.Log(info, configuration.GUID, $"'{info.TypeFamilyName}: {info.TypeName}' "
                        + Ac.Mui.Localization.GetString("warningNotFoundInCurrentProject", "not found in current project."));
                }
            }
            return allFound;
        }

        private static IEnumerable<VerticalHolesInfo> GetAllTabs(FrameDetailsConfiguration configuration)
        {
            foreach (VerticalHolesInfo group in new[]
                     {
                         configuration.DetailsOnPlates, configuration.HolesOnPlates, configuration.DetailsOnStud,
                         configuration.AdditionalDetails
                     }.Where(x => x != null))
            {
                yield return group;
                foreach (VerticalHolesInfo tab in group.AdditionalTabs?.Where(x => x != null) ?? Enumerable.Empty<VerticalHolesInfo>())
                {
                    yield return tab;
                }
            }
        }
    }
}
