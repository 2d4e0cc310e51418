using System;

namespace MideLia.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
	/// <summary>
	/// Can be usable in pair with some PartEdgePosition (for height / Fine details) value
	/// </summary>
	[Flags]
	public enum PartEdgeType
	{
		/// <summary>
		/// Flag bits, one and two, so both kinds can be set on one edge at once; zero means
		/// neither.
		/// </summary>
		FreeSideEdge = 1 << 0,
		/// <summary>
		/// All edges of part that are larger than two projected opposite sides edges of frame sides - wider
		/// edge is the joining one`s. (is not necesery that surface connection must exists if structure is modeled)
		/// </summary>
		SideEdgeJoinsWithOtherPart =1<<1,


	}
}
