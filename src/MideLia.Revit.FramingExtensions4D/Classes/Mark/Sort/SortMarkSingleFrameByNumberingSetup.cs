using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.Framing;
using MideLia.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using MideLia.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup;

namespace MideLia.Revit.FramingExtensions4D.Classes.Mark.Sort
{
    /// <summary>
    /// Sorts and numbers the members of one frame by the numbering setup chosen in the numbering
    /// setup window, with the steps of the sort mark configuration it names for frames on hosts
    /// or on parts (NumberingSetupConfiguration.GetSortAndNumberingSteps): the steps run in their
    /// order, each sort reordering the members (members equal under it keep the order they had),
    /// and writing the position gives each member its place in the order (from 1) as its Mark,
    /// the CNC part number.
    /// </summary>
    public static class SortMarkSingleFrameByNumberingSetup
    {
        public static void ProcessSingleFrameByNumberingSetup(WallFramingManager frameManager)
        {
            Document doc = frameManager.FrameHost.Document;
            NumberingSetupConfiguration setup = NumberingSetupRepository.GetRepository(doc).GetDefaultOrFirstConfiguration();
            if (setup == null)
            {
                return;
            }
            XYZ leftToRight = frameManager.DatumPlane.LeftToRight;
            XYZ bottomToTop = frameManager.DatumPlane.BottomToTop;
            List<FamilyInstance> members = frameManager.Frame.GetAllFrameBeams(doc);
            foreach (SortAndNumberingType step in setup.GetSortAndNumberingSteps(frameManager.FrameHost.DirectFrameHost is Part))
            {
                switch (step)
                {
                    case SortAndNumberingType.SortStructuralFramingFromStartToEnd:
                        members = members.OrderBy(x => GetMiddle(x).DotProduct(leftToRight))
                            .ThenBy(x => GetMiddle(x).DotProduct(bottomToTop)).ToList();
                        break;
                    case SortAndNumberingType.SortStrFramingById:
                        members = members.OrderBy(x => x.Id.IntegerValue).ToList();
                        break;
                    case SortAndNumberingType.SortStrFramingByWallMark:
                        members = members.OrderBy(x => x.get_Parameter(BuiltInParameter.ALL_MODEL_MARK)?.AsString() ?? string.Empty).ToList();
                        break;
                    case SortAndNumberingType.SortStrFramingByAssemblyName:
                        members = members.OrderBy(x => doc.GetElement(x.AssemblyInstanceId)?.Name ?? string.Empty).ToList();
                        break;
                    case SortAndNumberingType.WritePossitionForCncMark:
                        for (int i = 0; i < members.Count; i++)
                        {
                            members[i].get_Parameter(BuiltInParameter.ALL_MODEL_MARK)?.Set((i + 1).ToString());
                        }
                        break;
                }
            }
        }

        private static XYZ GetMiddle(FamilyInstance member)
        {
            Curve curve = member.GetLocationCurveCurve();
            return curve != null ? curve.Evaluate(0.5, true) : (member.Location as LocationPoint)?.Point ?? XYZ.Zero;
        }
    }
}
