namespace MideLia.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing
{
	public enum NailingLineOffsetType
	{
		/// <summary>
		/// Only the first value is explicit; the rest count on from zero, so inserting a member
		/// shifts every later one.
		/// </summary>
		FromSideEdge_Nr1 = 0,
		FromParallelSplitEdge_Nr2 ,

		FromSelf_Nr3,

		FromSelfEnd_Nr4,

		FromSelfEnd_Nr4Studs,

        FromSplitingEdge_Nr5,

		MinimalFromSideEdge_Nr6,

		NailingSpacing,

		NailingSpacingInterior,

		NailingSpacingExterior,

		NailingDeviceIndex,

		NailToStuds,

		VerticalCenterNailingbyWidth ,

		HorizontalCenterNailingbyLength,

		// Per sheathing layer values of the CNC export (MideLia.CncWood): the nail length used for the extra
		// sheathing layers instead of the nailing line length, and the depth the nailing starts at.
		HardNailLengthForExtraSheathing,

		NailStartDepthForExtraSheathing

	}
}
