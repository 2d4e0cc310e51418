using System.Linq;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// How a frame is framed at its ridges (peaks of the top or bottom profile): the ridge stud
    /// counts and turning, and the member blocks placed at stepped, simple and cripple ridges of
    /// the top and bottom plates.
    /// </summary>
    public class FrameRidgeSettings
    {
        public InsertRidgeStudsSettings RidgeSettings { get; set; } = new InsertRidgeStudsSettings();

        public RidgeBlock SteppedTopPlateRidge { get; set; } = new RidgeBlock();

        public RidgeBlock SteppedBottomPlateRidge { get; set; } = new RidgeBlock();

        public RidgeBlock SimpleTopPlateRidge { get; set; }

        public RidgeBlock SimpleBottomPlateRidge { get; set; }

        public RidgeBlock CrippleTopPlateRidge { get; set; }

        public RidgeBlock CrippledBottomPlateRidge { get; set; }

        public bool IsTopCornerRidges()
        {
            return RidgeSettings != null && (RidgeSettings.TopCornerRidgeCount > 0 || RidgeSettings.TopCornerCrippleRidgeCount > 0);
        }

        public bool IsBottomCornerRidges()
        {
            return RidgeSettings != null && (RidgeSettings.BottomCornerRidgeCount > 0 || RidgeSettings.BottomCornerCrippleRidgeCount > 0);
        }

        public bool IsAnyCornerRidges()
        {
            return IsTopCornerRidges() || IsBottomCornerRidges();
        }

        public bool IsTopCrippleOrCornerCripple()
        {
            return RidgeSettings != null && (RidgeSettings.TopCrippleRidgeCount > 0 || RidgeSettings.TopCornerCrippleRidgeCount > 0);
        }

        public bool IsBottomCrippleOrCornerCripple()
        {
            return RidgeSettings != null && (RidgeSettings.BottomCrippleRidgeCount > 0 || RidgeSettings.BottomCornerCrippleRidgeCount > 0);
        }

        public bool IsAnyRidges()
        {
            return RidgeSettings != null && (RidgeSettings.TopRidgeCount > 0 || RidgeSettings.BottomRidgeCount > 0
                                             || IsTopCrippleOrCornerCripple() || IsBottomCrippleOrCornerCripple()
                                             || IsAnyCornerRidges());
        }

        /// <summary>
        /// True while a simple or cripple ridge block has not been built from the ridge counts
        /// yet (settings stored before the blocks existed).
        /// </summary>
        public bool IsUnMigratedSettingsPresent()
        {
            return SimpleTopPlateRidge == null || SimpleBottomPlateRidge == null
                   || CrippleTopPlateRidge == null || CrippledBottomPlateRidge == null;
        }

        /// <summary>
        /// Ridge settings built from older ones: their counts, and blocks of the first stud type of
        /// the frame's studs.
        /// </summary>
        public static FrameRidgeSettings MigrateFromOldSettings(InsertRidgeStudsSettings oldSettings, VerticalStudsFrameInfo studsInfo)
        {
            var settings = new FrameRidgeSettings { RidgeSettings = oldSettings ?? new InsertRidgeStudsSettings() };
            MigrateSimpleAndCrippleRidges(settings, settings.RidgeSettings,
                studsInfo?.Block?.Definition?.Items?.FirstOrDefault()?.TypeDefinition);
            return settings;
        }

        /// <summary>
        /// Builds each missing simple and cripple ridge block: as many members of the given type
        /// as the ridge counts ask for at that ridge.
        /// </summary>
        public static void MigrateSimpleAndCrippleRidges(FrameRidgeSettings settings, InsertRidgeStudsSettings counts, SerializedTypeByDepth type)
        {
            if (settings == null)
            {
                return;
            }
            counts = counts ?? new InsertRidgeStudsSettings();
            if (settings.SimpleTopPlateRidge == null)
            {
                settings.SimpleTopPlateRidge = CreateBlock(counts.TopRidgeCount, type);
            }
            if (settings.SimpleBottomPlateRidge == null)
            {
                settings.SimpleBottomPlateRidge = CreateBlock(counts.BottomRidgeCount, type);
            }
            if (settings.CrippleTopPlateRidge == null)
            {
                settings.CrippleTopPlateRidge = CreateBlock(counts.TopCrippleRidgeCount, type);
            }
            if (settings.CrippledBottomPlateRidge == null)
            {
                settings.CrippledBottomPlateRidge = CreateBlock(counts.BottomCrippleRidgeCount, type);
            }
        }

        private static RidgeBlock CreateBlock(int count, SerializedTypeByDepth type)
        {
            var block = new RidgeBlock();
            var item = new CustomJoinItemWithType { TypeDefinition = type };
            item.JoinItemDefinition.Count = count;
            block.Block.Definition.Items.Add(item);
            return block;
        }
    }
}
