using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Nogging.Features
{
    /// <summary>
    /// Finds the horizontal noggings that run into the top or bottom plates of the frame (their
    /// boxes overlap a plate's box by more than a touch), so they can be deleted.
    /// </summary>
    public class DeleteNoggingIfLessThenMinimalDistanceFromPlates
    {
        private const double Tolerance = 1e-6;

        private readonly List<BoundingBoxXYZ> _plateBoxes;

        public DeleteNoggingIfLessThenMinimalDistanceFromPlates(TotalFrame frame, FramingHost frameHost)
        {
            _plateBoxes = frame.GetAllTopBottomPlateBeams(frameHost.Document)
                .Select(x => x?.get_BoundingBox(null))
                .Where(x => x != null)
                .ToList();
        }

        public bool IsNoggingIntersectingPlate(FamilyInstance nogging)
        {
            BoundingBoxXYZ box = nogging?.get_BoundingBox(null);
            return box != null && _plateBoxes.Any(plate => Overlap(box, plate));
        }

        private static bool Overlap(BoundingBoxXYZ a, BoundingBoxXYZ b)
        {
            return a.Min.X < b.Max.X - Tolerance && a.Max.X > b.Min.X + Tolerance
                   && a.Min.Y < b.Max.Y - Tolerance && a.Max.Y > b.Min.Y + Tolerance
                   && a.Min.Z < b.Max.Z - Tolerance && a.Max.Z > b.Min.Z + Tolerance;
        }
    }
}
