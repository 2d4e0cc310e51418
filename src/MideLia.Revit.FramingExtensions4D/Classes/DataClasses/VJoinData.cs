namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The V join data of both ends of a frame segment, kept as copies.
    /// </summary>
    public class VJoinData
    {
        public VJoinEndInfo Start { get; set; }

        public VJoinEndInfo End { get; set; }

        public void SetStart(VJoinEndInfo start)
        {
            Start = Copy(start);
        }

        public void SetEnd(VJoinEndInfo end)
        {
            End = Copy(end);
        }

        /// <summary>
        /// An end is a V join whose plates are mitered.
        /// </summary>
        public bool IsVJoinAndMittered()
        {
            return IsVJoin(Start, true) || IsVJoin(End, true);
        }

        /// <summary>
        /// An end is a V join whose plates are not mitered.
        /// </summary>
        public bool IsVJoinAndNonMittered()
        {
            return IsVJoin(Start, false) || IsVJoin(End, false);
        }

        private static bool IsVJoin(VJoinEndInfo end, bool mittered)
        {
            return end != null && end.IsVJoin && end.IsMittered == mittered;
        }

        private static VJoinEndInfo Copy(VJoinEndInfo source)
        {
            return source == null
                ? null
                : new VJoinEndInfo { IsVJoin = source.IsVJoin, IsMittered = source.IsMittered, Angle = source.Angle };
        }
    }
}
