/*
 * Pairs a copied nogging settings object with the custom connection that represents it, and
 * converts old-style settings into such a connection. The migrating constructor derives the
 * connection from the caller's settings first, then copies those settings and, outside walls,
 * adjusts offset levels and the external/internal mode. ObsoleteNoggingSettingsMigrator maps the
 * old flags onto a single connection item: rotation, side position, extended ends, cut settings
 * and a type chosen by depth.
 */
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

public class NoggingSettings
{
    public NoggingBlock Block { get; set; }
    public NoggingInfo Settings { get; set; }
    public NoggingSettings() { }

    /// <summary>
    /// The block is kept as given; only the settings are copied and adjusted.
    /// </summary>
    public NoggingSettings(NoggingInfo settings, NoggingBlock block)
    {
        InitSettings(settings);
        Block = block;
    }

    /// <summary>
    /// Migrate runs before the copy and can change settings.Array1.Number, so the copy sees the
    /// changed value. InitSettings receives null for the frame, so its frame-based check does not
    /// run on this path.
    /// </summary>
    public NoggingSettings(NoggingInfo settings, TotalFrame frame = null)
    {
        Block = new NoggingBlock()
        {
            Block = ObsoleteNoggingSettingsMigrator.Migrate(settings)
        };
        InitSettings(settings, null);
    }

    /// <summary>
    /// The vertical free type gets its own copy constructor so the copy keeps that type, replacing
    /// the first plain copy.
    /// </summary>
    private void InitSettings(NoggingInfo settings, TotalFrame frame = null)
    {
        Settings = new NoggingInfo(settings);
        if (settings is VerticalFreeNogingInfo vert)
        {
            Settings = new VerticalFreeNogingInfo(settings as VerticalFreeNogingInfo, true);
        }

        // Outside walls, each array's offset level follows its side: external maps to layer top,
        // internal to layer bottom, anything else to layer center; without slope rotation, offsets
        // are measured horizontally.
        if (!GLOBAL_STATE.IsWall())
        {
            if (Settings?.Array1 != null)
            {
                Settings.Array1.OffsetMeasurementLevel = GetOffsetType(Settings.Array1.AddToSide);
                // When a frame is given and the array reports that its offset needs recalculating
                // for the frame's current layer width, the mode becomes Vertically.
                if (frame != null && Settings.Array1.IsOffsetTypeRecalculationNeeded(frame, frame.GetCurrentLayerWidth()))
                {
                    Settings.ExternalInternalType = ExternalInternalType.Vertically;
                }
                if (!settings.RotateBySlope)
                {
                    Settings.Array1.OffsetCalculationType = OffsetType.Horizontally;
                }
            }
            if (Settings?.Array2 != null)
            {
                Settings.Array2.OffsetMeasurementLevel = GetOffsetType(Settings.Array2.AddToSide);
                if (frame != null && Settings.Array2.IsOffsetTypeRecalculationNeeded(frame, frame.GetCurrentLayerWidth()))
                {
                    Settings.ExternalInternalType = ExternalInternalType.Vertically;
                }
                if (!settings.RotateBySlope)
                {
                    Settings.Array2.OffsetCalculationType = OffsetType.Horizontally;
                }
            }
            // Without slope rotation the mode is always Vertically, whatever the arrays set.
            if (!Settings.RotateBySlope)
            {
                Settings.ExternalInternalType = ExternalInternalType.Vertically;
            }
        }
    }

    private static ArrayNoggingOffsetType GetOffsetType(BraceAddPossiton addToSide)
    {
        switch (addToSide)
        {
            case BraceAddPossiton.ToExternalSide:
                return ArrayNoggingOffsetType.OnLayerTop;
            case BraceAddPossiton.ToInternalSide:
                return ArrayNoggingOffsetType.OnLayerBottom;
            default:
                return ArrayNoggingOffsetType.OnLayerCenter;
        }
    }

}

public static class ObsoleteNoggingSettingsMigrator
{
    public static CustomConnectionBase Migrate(NoggingInfo oldSettings)
    {
        // The result is a connection named Nogging with exactly one centered item, whose count is
        // 1 except in the row case below.
        var res = new CustomConnectionBase();
        res.Definition.ConfigurationName = "Nogging";
        var customJoinItem = new CustomJoinItemWithType()
        {
            JoinItemDefinition =
            {
                Count = 1,
                Position = JoinItemPossition.Center,
                Rotate90 = GetRotate90(oldSettings),
                Rotate180 = oldSettings.Rotate180,
                DepthByLayer = oldSettings.UseCoreData,
                ExtendEnds = GetExtendEnds(oldSettings),
                RotatedPosition = GetRotatedPosition(oldSettings),
                CutSettings = new CustomCutSettings(
                    oldSettings.CutType,
                    oldSettings.CutEndsType
                )
            },
            TypeDefinition = new SerializedTypeByDepth(oldSettings)
        };

        // For additional elements arrayed in rows, the row number becomes the item count and the
        // input is changed: Number 4 gives Count 4 and leaves Array1.Number at 1. The side then
        // comes from the element's own AddToSide instead of its arrays.
        if (oldSettings is AdditionalElementCreateData)
        {
            if (oldSettings.Array1.ArrayInRows)
            {
                customJoinItem.JoinItemDefinition.Count = oldSettings.Array1.Number;
                oldSettings.Array1.Number = 1;
            }
            customJoinItem.JoinItemDefinition.RotatedPosition = GetRotatedPosition(oldSettings.AddToSide);
        }        

        res.Definition.Items.Add(customJoinItem);
        return res;
    }

    /// <summary>
    /// Single vertical noggings keep the stored flag, walls invert it, and everything else keeps
    /// it.
    /// </summary>
    private static bool GetRotate90(NoggingInfo oldSettings)
    {
        if (oldSettings.StudsType.IsVerticalNoggingSingle())
        {
            return oldSettings.Rotate90;
        }
        if (GLOBAL_STATE.IsWall())
        {
            return !oldSettings.Rotate90;
        }
        return oldSettings.Rotate90;
    }

    /// <summary>
    /// Undoes the wall inversion only; unlike GetRotate90 it has no exception for vertical
    /// noggings.
    /// </summary>
    public static bool GetRotate90InObsoleteSystem(bool rotate90InNewSystem)
    {
        if (GLOBAL_STATE.IsWall())
        {
            return !rotate90InNewSystem;
        }
        return rotate90InNewSystem;
    }

    /// <summary>
    /// The first array with a direction decides the side, Array1 before Array2; with neither, the
    /// item is centered.
    /// </summary>
    private static JoinItemRotatedPositionType GetRotatedPosition(NoggingInfo oldSettings)
    {
        if (oldSettings.Array1.ArrayDirection != ArrayFromTopBottom.None)
        {
            return GetRotatedPosition(oldSettings.Array1.AddToSide);
        }
        if (oldSettings.Array2.ArrayDirection != ArrayFromTopBottom.None)
        {
            return GetRotatedPosition(oldSettings.Array2.AddToSide);
        }
        return JoinItemRotatedPositionType.Center;
    }

    public static JoinItemRotatedPositionType GetRotatedPosition(BraceAddPossiton addToSide)
    {
        if (addToSide == BraceAddPossiton.ToExternalSide)
        {
            return JoinItemRotatedPositionType.External;
        }
        if (addToSide == BraceAddPossiton.ToInternalSide)
        {
            return JoinItemRotatedPositionType.Internal;
        }

        return JoinItemRotatedPositionType.Center;
    }

    /// <summary>
    /// True extends both ends on any connection; false or null settings fall back to the default.
    /// </summary>
    private static ExtendEndsData GetExtendEnds(NoggingInfo oldSettings)
    {
        if (oldSettings?.ExtendEnds == true)
        {
            return new ExtendEndsData
            {
                ExtendStart = ExtendEndType.ExtendWhenAnyConnection,
                ExtendEnd = ExtendEndType.ExtendWhenAnyConnection,
            };
        }
        return ExtendEndsData.GetDefault();
    }
}
