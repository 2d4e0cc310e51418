using System;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Frame;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Allign
{
    /// <summary>
    /// Lays the studs of a frame on the project grid: studs stand at whole spacings from the
    /// project base point (the model's origin), measured along the frame.
    /// </summary>
    public static class FrameAllignByProjectBasePointUtils
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// Sets the frame's layout to run from the left end with the first gap (from the centre of
        /// the left end stud) that brings the studs onto the grid.
        /// </summary>
        public static void UpdateStudAllignemenByProjectBasePoint(WallFramingManager frameManager)
        {
            CommonFrameInfo info = frameManager.Frame.CommonWallFrameInfo;
            double spacing = info.SPLM;
            if (spacing <= Tolerance)
            {
                return;
            }
            XYZ along = frameManager.DatumPlane.LeftToRight.Normalize();
            double leftEnd = frameManager.FrameHostProfile.Profile.Cast<Curve>()
                .SelectMany(x => new[] { x.GetEndPoint(0), x.GetEndPoint(1) })
                .Min(x => x.DotProduct(along));
            // The first gap is measured from the centre line of the left end stud.
            double leftStudCentre = leftEnd + (frameManager.FramingSymbols?.VerticalStudSymbol?.B ?? 0) / 2;
            double rest = ((-leftStudCentre) % spacing + spacing) % spacing;
            info.StudSpacingType = SpacingType.Start;
            info.SetDGLR(FrameSide.Left, rest < Tolerance ? spacing : rest);
        }
    }
}
