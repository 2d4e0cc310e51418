namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
	/// <summary>
	/// First beam bottom offsets from the bottom of the first beam, last connectable beam uses the
	/// center of the last one.
	/// </summary>
	public enum PlateInsertLineType
	{
		/// <summary>
		/// Insert with a line offset from bottom of a first(**will be change to: horizonal aligned) beam
		/// (at WLoc: TopEdges and top have greater z) 
		/// </summary>
		FirstBeamBottom,
		/// <summary>
		/// Insert with a line center of a last(**will be change to: horizonal aligned) beam
		/// (at WLoc: TopEdges and top have greater z) 
		/// </summary>
		LastConnectableBeamCenter
	}
}
