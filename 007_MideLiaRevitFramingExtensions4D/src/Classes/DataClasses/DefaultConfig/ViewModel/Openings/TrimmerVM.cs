namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    /// <summary>
    /// The trimmer tab of the opening configuration.
    /// </summary>
    public partial class TrimmerVM
    {
        /// <summary>
        /// Group of the trimmer rows; the trimmer tabs of single and joined openings share it.
        /// </summary>
        public const string GroupNameConst = "Trimmer";
    }
}
