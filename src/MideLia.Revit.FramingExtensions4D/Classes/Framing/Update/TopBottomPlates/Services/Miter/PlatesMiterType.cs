namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter
{
	/// <summary>
	/// The first member is the default and the zero value; the stepped ridge cases adjust plate
	/// ends so a higher or side stepped element lines up with the shorter segment's distance to the
	/// ridge.
	/// </summary>
	public enum PlatesMiterType
	{
		/// <summary>
		/// Left and right ends will be mited as they exists or will calculate based on mid projected lines 
		/// (when length behing profile edges are zero, or one neverheight then other).
		/// This is default case.
		/// </summary>
		EndPointToEndPointPlates,

		/// <summary>
		/// When in same profile, left and right elements, start calculations, when some of them is stepped towards the ridge side,
		/// by knowing it that the device is on extruction axis (half of device width) at some distance 
		/// (see PlatesMiterType.EndPointToEndPointPlatesWithSteppedRidge), the higher element miter plate that is ondevice axis
		/// is tweaked so that his end (surface of if ) that was calculated by center line the same as log(ical) distance to other 
		/// element to ridge (profile height) 
		/// </summary>
		HigherSegmentInSteppedRidgeConnectsToProfileShorterSegmentToRidge,

		/// <summary>
		/// Used when we have to set lengthen plates ends in the profile when end points miter beams
		/// is stepper to side (referracne panel), and unvert collision with beams on wall
		/// </summary>
		EndPointToEndPointPlatesWithSteppedRidge
	}
}
