/*
 * Contract describing a connecting layer: its curve and width, intersection and projection
 * helpers, and the compound structure layer it belongs to.
 */
using MideLia.CompoundStructureExtensions.Classes;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis
{
	public interface IConnectingLayerInfo
	{
		Curve LayerCurve { get; }
		double Width { get; }
		XYZ GetIntersection(Curve curve);
		XYZ Project(XYZ point);
		CompoundStructureLayerInfo GetLayer();
	}
}
