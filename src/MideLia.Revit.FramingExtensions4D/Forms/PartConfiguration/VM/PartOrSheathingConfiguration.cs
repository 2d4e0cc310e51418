/*
 * Presents either a sheathing configuration or a part (paneling) configuration, together with the
 * framing layer type, through one set of getters that the framing code can call without knowing
 * which kind it holds. Each getter checks PanelingConfiguration first and uses it when non-null,
 * so if both are set the paneling side wins. Otherwise it falls back to SheathingConfiguration,
 * and layout, opening offsets and marks are then resolved per join through SheatingSettingsByJoin
 * using the PartJoinInfo. Only the end-connection getter sends the paneling side through
 * SheatingSettingsByJoin as well.
 */
using MideLia.Repository.Configuration;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions;
using MideLia.Revit.FramingExtensions4D.Frame.Layers;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using MideLia.SplitExtentions;
using MideLia.Utilities;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    public class PartOrSheathingConfiguration
    {
        public SheathingConfigurationVM SheathingConfiguration { get; set; }

        public PartConfigurationVM PanelingConfiguration { get; set; }

        /// <summary>
        /// Used only when converting marks to stud mark parameters.
        /// </summary>
        public FrameLayerType FramingLayerType { get; set; }

        /// <summary>
        /// Leaves both configurations null, so HasConfig reports false until one is assigned.
        /// </summary>
        public PartOrSheathingConfiguration()
        {
        }

        public PartOrSheathingConfiguration(SheathingConfigurationVM sheathingConfiguration,
            PartConfigurationVM partConfiguration, FrameLayerType framingLayerType)
        {
            this.SheathingConfiguration = sheathingConfiguration;
            this.PanelingConfiguration = partConfiguration;
            this.FramingLayerType = framingLayerType;
        }

        /// <summary>
        /// The paneling side has a single layout, and partJoinInfo is ignored for it. The sheathing
        /// side picks its layout by the join.
        /// </summary>
        public SheathingLayout GetSheathingLayout(PartJoinInfo partJoinInfo)
        {
            if (this.PanelingConfiguration != null)
            {
                return PanelingConfiguration.SheatingLayoutSettings;
            }
            return SheatingSettingsByJoin.GetSheathingLayout(this.SheathingConfiguration, partJoinInfo);
        }

        /// <summary>
        /// Split settings do not depend on the join on either side.
        /// </summary>
        public SplitSettings GetSplitSettings()
        {
            if (this.PanelingConfiguration != null)
            {
                return PanelingConfiguration.SplitSettings.SplitS;
            }
            return SheathingConfiguration.SplitSettings.SplitS;
        }

        public SheathingOpeningOffset GetSheathingOpeningOffsetAdditional(PartJoinInfo partJoinInfo)
        {
            if (this.PanelingConfiguration != null)
            {
                return this.PanelingConfiguration.AdditionalOpeningOffsets;
            }
            return SheatingSettingsByJoin.GetSheathingOpeningOffsetAdditional(this.SheathingConfiguration, partJoinInfo);
        }

        public SheatingDimensions GetSheathingDimensions()
        {
            if (this.PanelingConfiguration != null)
            {
                return this.PanelingConfiguration.SheatingDimensionSettings;
            }
            return this.SheathingConfiguration.SheatingDimensionSettings;
        }

        /// <summary>
        /// Unlike the other getters, both branches resolve through SheatingSettingsByJoin with the
        /// same join, join type and start/end flag, so paneling end connections also vary per join.
        /// </summary>
        public PartConnectionSettings GetPartEndConnectionSettings(PartJoinInfo partJoinInfo, WallJoinType joinType, bool isStartJoin)
        {
            if (this.PanelingConfiguration != null)
            {
                return SheatingSettingsByJoin.GetPartEndConnectionSettings(this.PanelingConfiguration, partJoinInfo, joinType, isStartJoin);
            }
            return SheatingSettingsByJoin.GetPartEndConnectionSettings(SheathingConfiguration, partJoinInfo, joinType, isStartJoin);
        }

        /// <summary>
        /// Returns null when no marks resolve. Otherwise the conversion is given this instance's
        /// FramingLayerType.
        /// </summary>
        public StudMarkParameters GetStudMarkParameters(PartJoinInfo partJoinInfo)
        {
            SheathingMarks sm = this.GetSheathingMarks(partJoinInfo);
            StudMarkParameters res = null;
            if (sm != null)
            {
                res = sm.ToStudMarkParameters(this.FramingLayerType);
            }
            return res;
        }

        private SheathingMarks GetSheathingMarks(PartJoinInfo partJoinInfo)
        {
            if (this.PanelingConfiguration != null)
            {
                return this.PanelingConfiguration.SheatingMarkSettings;
            }
            return SheatingSettingsByJoin.GetSheathingMarks(this.SheathingConfiguration, partJoinInfo);
        }

        /// <summary>
        /// Returns false only when dimensions exist and any of the four values is not above zero.
        /// For example, Horizontal 1200 x 0 gives false. Missing dimensions, or an exception such
        /// as a null Horizontal, fall through to true.
        /// </summary>
        public bool IsDimensionsValid()
        {
            try
            {
                var d = GetSheathingDimensions();
                if (d != null)
                {
                    bool res = DoubleUtilities.IsMoreThenZero(d.Horizontal.Length)
                        && DoubleUtilities.IsMoreThenZero(d.Horizontal.Width)
                        && DoubleUtilities.IsMoreThenZero(d.Vertical.Length)
                        && DoubleUtilities.IsMoreThenZero(d.Vertical.Width);
                    return res;
                }
            }
            catch
            {

            }
            return true;
        }

        public bool HasConfig()
        {
            return this.SheathingConfiguration != null || this.PanelingConfiguration != null;
        }

        /// <summary>
        /// Checks only the sheathing field, even though the getters prefer paneling when both are
        /// set.
        /// </summary>
        public bool IsSheathingConfiguration()
        {
            return this.SheathingConfiguration != null;
        }

        /// <summary>
        /// Identity comes from the same configuration the getters use: paneling first, then
        /// sheathing.
        /// </summary>
        public ConfigurationNameAndGuid GetConfgiurationIdentity()
        {
            if (this.PanelingConfiguration != null)
            {
                return new ConfigurationNameAndGuid(PanelingConfiguration);
            }
            return new ConfigurationNameAndGuid(SheathingConfiguration);
        }

        /// <summary>
        /// Paneling is updated before sheathing inside one try. If the first call throws, the
        /// sheathing update is skipped and the exception is swallowed.
        /// </summary>
        public void UpdateDivisionProfileType()
        {
            try
            {
                this.PanelingConfiguration?.UpdateDivisionProfileInfo();
                this.SheathingConfiguration?.UpdateDivisionProfileInfo();
            }
            catch
            {
            }
        }
    }
}
