namespace MideLia.Revit.FramingExtensions4D.Classes.Mark
{
    /// <summary>
    /// The four mark values of a kind of framing member: the member name, its description, its
    /// type and the short mark (for example "Top Plate", "Top Plate", "Plate", "TP").
    /// </summary>
    public class MarkParameters
    {
        public MarkParameters()
        {
        }

        public MarkParameters(string framingMember, string framingMemberDescription, string framingMemberType, string framingMemberMark)
        {
            FramingMember = framingMember;
            FramingMemberDescription = framingMemberDescription;
            FramingMemberType = framingMemberType;
            FramingMemberMark = framingMemberMark;
        }

        public string FramingMember { get; set; }

        public string FramingMemberDescription { get; set; }

        public string FramingMemberType { get; set; }

        public string FramingMemberMark { get; set; }

        /// <summary>
        /// Overwrites the four mark values of target with this one's. The stud type and the
        /// context values (framing, layer, configuration type) of target are kept.
        /// </summary>
        public void CopyValuesTo(MarkParameters target)
        {
            if (target == null)
            {
                return;
            }
            target.FramingMember = FramingMember;
            target.FramingMemberDescription = FramingMemberDescription;
            target.FramingMemberType = FramingMemberType;
            target.FramingMemberMark = FramingMemberMark;
        }
    }
}
