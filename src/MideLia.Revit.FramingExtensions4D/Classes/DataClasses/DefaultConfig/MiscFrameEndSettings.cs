namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// Further settings of a frame end.
    /// </summary>
    public class MiscFrameEndSettings
    {
        /// <summary>
        /// The noggings next to the end run on to the outer end stud.
        /// </summary>
        public bool ConnectNoggingToExternalFrameEndStud { get; set; }

        public MiscFrameEndSettings Clone()
        {
            return (MiscFrameEndSettings)MemberwiseClone();
        }
    }
}
