using System;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// One array (row set) of noggings: from which end it is laid, how many rows at which spacing,
    /// the offset of the first row and how it is measured, the layer side it is added to.
    /// </summary>
    public class ArrayNoggings
    {
        public ArrayNoggings()
        {
        }

        public ArrayNoggings(ArrayNoggings from)
        {
            if (from == null)
            {
                return;
            }
            ArrayDirection = from.ArrayDirection;
            Number = from.Number;
            Spacing = from.Spacing;
            Offset = from.Offset;
            OffsetCalculationType = from.OffsetCalculationType;
            OffsetMeasurementLevel = from.OffsetMeasurementLevel;
            AddToSide = from.AddToSide;
            AttachToTopBottomPlateSide = from.AttachToTopBottomPlateSide;
            ArrayInRows = from.ArrayInRows;
            BuildInPlaceSettings = from.BuildInPlaceSettings == null ? new BuildInPlaceRows() : new BuildInPlaceRows(from.BuildInPlaceSettings);
        }

        public ArrayFromTopBottom ArrayDirection { get; set; } = ArrayFromTopBottom.None;

        /// <summary>
        /// Number of rows.
        /// </summary>
        public int Number { get; set; } = 1;

        public double Spacing { get; set; }

        /// <summary>
        /// Offset of the first row from the end the array is laid from.
        /// </summary>
        public double Offset { get; set; }

        public OffsetType OffsetCalculationType { get; set; } = OffsetType.BySlope;

        /// <summary>
        /// The layer face the offset is measured at.
        /// </summary>
        public ArrayNoggingOffsetType OffsetMeasurementLevel { get; set; } = ArrayNoggingOffsetType.OnLayerCenter;

        public BraceAddPossiton AddToSide { get; set; } = BraceAddPossiton.NONE;

        /// <summary>
        /// The first row lies against the side of the top or bottom plate.
        /// </summary>
        public bool AttachToTopBottomPlateSide { get; set; }

        /// <summary>
        /// The rows are made as items of one element, not as separate arrays.
        /// </summary>
        public bool ArrayInRows { get; set; }

        public BuildInPlaceRows BuildInPlaceSettings { get; set; } = new BuildInPlaceRows();

        /// <summary>
        /// An offset measured at the layer's top or bottom face of a sloped frame is off from the
        /// layer center by half the layer width times the tangent of the slope, so it has to be
        /// measured vertically instead.
        /// </summary>
        public bool IsOffsetTypeRecalculationNeeded(TotalFrame frame, double layerWidth)
        {
            if (frame?.CommonWallFrameInfo == null || OffsetMeasurementLevel == ArrayNoggingOffsetType.OnLayerCenter)
            {
                return false;
            }
            double slope = frame.CommonWallFrameInfo.FrameHostSlope;
            return layerWidth > 0 && Math.Abs(Math.Tan(slope)) * layerWidth / 2 > 1e-6;
        }
    }
}
