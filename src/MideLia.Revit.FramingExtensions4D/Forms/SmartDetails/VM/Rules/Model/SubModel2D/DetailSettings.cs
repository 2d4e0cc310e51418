namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules.Model.SubModel2D
{
    /// <summary>
    /// What is done to a detail once it is placed on its host: its flips (work plane, facing,
    /// hand, or taken from the host's own flip state by project), whether it is joined to the host
    /// and whether its void cuts the host.
    /// </summary>
    public class DetailSettings
    {
        public bool FlipWorkPlane { get; set; }

        public bool FlipFacing { get; set; }

        public bool FlipHand { get; set; }

        /// <summary>
        /// Takes facing and hand flips from the host (or the connected element) instead of
        /// FlipFacing and FlipHand.
        /// </summary>
        public bool FlipByProject { get; set; }

        public bool JoinGeometry { get; set; }

        public bool CutGeometry { get; set; }
    }
}
