using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Details
{
    /// <summary>
    /// A named set of the face-based elements placed on a frame: details on the plates, vertical
    /// holes through the plates, details on the studs (each a main tab and four further tabs) and
    /// the additional details (six tabs, all in AdditionalTabs). A frame configuration refers to
    /// it by name: a details configuration is named as the framing configuration whose frames it
    /// details.
    /// </summary>
    public class FrameDetailsConfiguration : IXmlConfigurationBase
    {
        /// <summary>
        /// The additional details use their tabs 0 to 5 only; the main one is not shown.
        /// </summary>
        public const int AdditionalDetailsTabCount = 6;

        public FrameDetailsConfiguration()
        {
            InitTabs();
        }

        public string GUID { get; set; } = Guid.NewGuid().ToString();

        public string ConfigurationName { get; set; } = string.Empty;

        public bool IsPedefinedConfig { get; set; }

        /// <summary>
        /// Every detail type the configuration names was found in the project at the last check
        /// (FrameDetailsConfigurationUtils.IsAllTypesValid).
        /// </summary>
        [XmlIgnore]
        public bool IsValid { get; set; } = true;

        public VerticalHolesInfo DetailsOnPlates { get; set; } = new VerticalHolesInfo(StudType.DetailsOnHorizontal);

        public VerticalHolesInfo HolesOnPlates { get; set; } = new VerticalHolesInfo(StudType.VerHoleElement);

        public VerticalHolesInfo DetailsOnStud { get; set; } = new VerticalHolesInfo(StudType.DetailsOnStud);

        public VerticalHolesInfo AdditionalDetails { get; set; } = new VerticalHolesInfo(StudType.DetailsOnVerticalFace);

        /// <summary>
        /// Makes sure every group has the tabs the editor shows (e.g. after reading an older
        /// file); existing tabs keep their settings.
        /// </summary>
        public void InitTabs()
        {
            DetailsOnPlates ??= new VerticalHolesInfo(StudType.DetailsOnHorizontal);
            HolesOnPlates ??= new VerticalHolesInfo(StudType.VerHoleElement);
            DetailsOnStud ??= new VerticalHolesInfo(StudType.DetailsOnStud);
            AdditionalDetails ??= new VerticalHolesInfo(StudType.DetailsOnVerticalFace);

            DetailsOnPlates.InitAdditionalTabs(true, false);
            HolesOnPlates.InitAdditionalTabs(false, false);
            DetailsOnStud.InitAdditionalTabs(false, true);

            AdditionalDetails.AdditionalTabs ??= new List<VerticalHolesInfo>();
            for (var i = 0; i < AdditionalDetailsTabCount; i++)
            {
                if (AdditionalDetails.AdditionalTabs.Count <= i)
                {
                    AdditionalDetails.AdditionalTabs.Add(new VerticalHolesInfo(AdditionalDetails.StudsType));
                }
                else if (AdditionalDetails.AdditionalTabs[i] == null)
                {
                    AdditionalDetails.AdditionalTabs[i] = new VerticalHolesInfo(AdditionalDetails.StudsType);
                }
            }
        }
    }
}
