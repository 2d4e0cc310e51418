namespace MideLia.CncWood.Service.Frame.LayeredFrame
{
    /// <summary>
    /// A stud position marked on a plate: the marking and the stud it marks.
    /// </summary>
    public class StudMarkingM
    {
        public StudMarkingM(StudPositionMarking marking, MemberM markedMember)
        {
            Marking = marking;
            MarkedMember = markedMember;
        }

        public StudPositionMarking Marking { get; }

        public MemberM MarkedMember { get; }
    }
}
