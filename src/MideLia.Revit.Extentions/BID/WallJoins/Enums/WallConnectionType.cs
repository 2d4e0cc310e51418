namespace MideLia.Revit.Extentions.BID.WallJoins.Enums
{
    /// <summary>
    /// How the end of a wall's core meets another wall: not joined, joined (end to end or in a
    /// corner), joined by a mouse cut (MepMouse: the end is notched around the other wall's
    /// core), or a T-join whose arrow points at the T-joined wall while no join to the main wall
    /// is made (the T-join keeps a gap).
    /// </summary>
    public enum WallConnectionType
    {
        NotJoined,
        Joined,
        MepMouse,
        TJoinArrowPointsAtTJoinWallNoJoinToMainWall
    }
}
