using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Profile
{
	public interface IHostObjectProfile
	{
		Curve GetCurrentLayerCurve();
		
		/// <summary>
		/// Profile curves without openings; the set with openings is the only settable one.
		/// </summary>
		CurveArray Profile { get; }

		/// <summary>
		/// Added to eliminate ProfileWithOpenings.GetCurvesIterator().current every time
		/// </summary>
		Curve ProfileCurve { get; } 

		FrameDatumPlane ProfilePlane { get; }

		CurveArray ProfileWithOpenings{ get; set; }

	}
}
