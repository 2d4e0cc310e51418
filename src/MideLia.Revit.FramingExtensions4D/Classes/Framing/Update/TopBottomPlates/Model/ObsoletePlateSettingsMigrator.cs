/*
 * Converts the older single-type plate settings into the block-based plate settings. Each overload
 * starts from new settings and returns them untouched when the old settings are null. Otherwise it
 * copies the rotation and cut settings and adds one plate row through AddPlateRow. Only the bottom
 * overload also carries over the count of plates uncut through openings.
 */
using System;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model
{
    /// <summary>
    /// Turns the older plate settings (one type and a plate count) into a plate block: one row
    /// item of that type with the plate count, its depth taken by the layer, and the placing
    /// settings carried over.
    /// </summary>
    public static class ObsoletePlateSettingsMigrator
    {
        public static TopPlateSettings Migrate(TopPlateFrameInfoSingle oldSettings)
        {
            var result = new TopPlateSettings();
            // A null input yields default settings with an empty block, never null.
            if (oldSettings == null)
            {
                return result;
            }
            result.Settings.DoNotRotateBySlope = oldSettings.DoNotRotateBySlope;
            result.Settings.CutType = oldSettings.CutType;
            AddPlateRow(result, oldSettings, oldSettings.Top_Plate_N);
            return result;
        }

        public static BottomPlateSettings Migrate(BottomPlateFrameInfoSingle oldSettings)
        {
            var result = new BottomPlateSettings();
            if (oldSettings == null)
            {
                return result;
            }
            result.Settings.DoNotRotateBySlope = oldSettings.DoNotRotateBySlope;
            result.Settings.CutType = oldSettings.CutType;
            // The top overload skips this, so top settings keep the default of zero.
            result.Settings.CountOfUncutPlatesThroughOpening = oldSettings.CountOfUncutPlatesThroughOpening;
            AddPlateRow(result, oldSettings, oldSettings.Bottom_Plate_N);
            return result;
        }

        private static void AddPlateRow(PlateSettings settings, CommonTypeInfoBase typeInfo, int plateCount)
        {
            // Marks the block as having no named configuration, since its single row is built
            // here.
            settings.Block.Definition.ConfigurationName = CustomConnectionBase.EmptyConfigurationName;
            // Depth comes from outside the type, matching DepthByLayer on the row below.
            var type = new SerializedTypeByDepth(typeInfo) { IsDepthDefinedByExternalSources = true };
            // A negative plate count is clamped, so -2 becomes a row with a count of 0.
            settings.Block.Definition.Items.Add(new CustomJoinItemWithType
            {
                TypeDefinition = type,
                JoinItemDefinition = new ItemInJoinVm
                {
                    Count = Math.Max(0, plateCount),
                    Position = JoinItemPossition.Standart,
                    DepthByLayer = true,
                    Rotate180 = typeInfo.Rotate180,
                    TypeDefinition = new SerializedTypeByDepth(type)
                }
            });
        }
    }
}
