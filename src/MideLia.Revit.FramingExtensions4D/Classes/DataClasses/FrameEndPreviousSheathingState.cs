namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// What the last L-corner recalculation took into account at one end of a frame, stored on the
    /// end segment so the next run can undo its spacing correction before applying a new one:
    /// how far the corner's sheathing part is extended past the end, how deep the layers of the
    /// joined wall reach up to the front of the first configured sheathing layer, the frame's
    /// offset at that side and, for a mouse join, how far the wall end lies before the core.
    /// </summary>
    public class FrameEndPreviousSheathingState
    {
        /// <summary>For the serializer.</summary>
        public FrameEndPreviousSheathingState()
        {
        }

        public FrameEndPreviousSheathingState(double partExtension, double coreDistanceFromReferenceLine,
            double sideOffset, double layerReduction, bool useCenterLineInsteadOfReference)
        {
            PartExtension = partExtension;
            CoreDistanceFromReferenceLine = coreDistanceFromReferenceLine;
            SideOffset = sideOffset;
            LayerReduction = layerReduction;
            UseCenterLineInsteadOfReference = useCenterLineInsteadOfReference;
        }

        /// <summary>How far the sheathing part runs past the corner.</summary>
        public double PartExtension { get; set; }

        /// <summary>Depth from the joined wall's line to the front of its first configured sheathing layer.</summary>
        public double CoreDistanceFromReferenceLine { get; set; }

        /// <summary>The frame's offset at this end.</summary>
        public double SideOffset { get; set; }

        /// <summary>For a mouse join, the distance from the wall end to the joined core (0 otherwise).</summary>
        public double LayerReduction { get; set; }

        /// <summary>
        /// True when the end is measured from the joined wall's centre line; false when it is
        /// measured from its reference side, which LayerReduction then reaches.
        /// </summary>
        public bool UseCenterLineInsteadOfReference { get; set; }

        /// <summary>
        /// The distance from the frame's end to where the sheathing ends: the wall end lies
        /// LayerReduction before the joined wall's line, the sheathing front lies
        /// CoreDistanceFromReferenceLine beyond it, the part extension brings the sheet end back
        /// and the frame's own offset is already inside that distance.
        /// </summary>
        public double GetDistanceFromWallEndToSheetEnd()
        {
            return LayerReduction + CoreDistanceFromReferenceLine - PartExtension - SideOffset;
        }
    }
}
