namespace MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes
{
    /// <summary>
    /// How a frame is built where another wall meets it (a T join); CustomJoin takes the members
    /// of a custom connection.
    /// </summary>
    public enum TJoinType
    {
        T2YP0X1ZB,
        CustomJoin
    }
}
