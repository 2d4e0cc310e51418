namespace MideLia.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
	/// <summary>
	/// Can be usable in pair with some PartEdgeType (for flags) value. In current time PartEdgeType definitions is done
	/// for sided PartEdgeType.FreeSideEdge or PartEdgeType.SideEdgeJoinsWithOtherPart
	/// </summary>
	public enum PartEdgePosition
	{
		/// <summary>
		/// When is PartEdgeType.FreeSideEdge => External
		/// When is PartEdgeType.SideEdgeJoinsWithOtherPart => External||Internal
		/// </summary>
		SideEdge,
		/// <summary>
		/// Edge position of a part, used together with PartEdgeType flags.
		/// </summary>
		InnerLoopEdge
	}
}
