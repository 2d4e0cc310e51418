/*
 * Writes two boolean placement-direction parameters, PlacementIsFromStart and PlacementIsFromEnd,
 * on a frame's studs according to the wall's stud spacing type. SetElementPlacementDirection keeps
 * a frame and document and hands them to SetStudPlacementDirectionParameters. That class picks
 * which studs to update and which flag values to use, then calls the static SetPlacementDirection
 * helper. The helper writes both flags on every element it is given.
 */
using System.Collections.Generic;
using MideLia.CollectionExtensions;
using MideLia.ElementUtils;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingRules
{
    public class SetElementPlacementDirection
    {
        private readonly TotalFrame _frame;
        private readonly Document _doc;

        public SetElementPlacementDirection(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        public void SetPlacementDirection()
        {
            new SetStudPlacementDirectionParameters(_frame, _doc).SetParameters();            
        }

        /// <summary>
        /// Both parameters are written on every element, so a flag that is passed as false clears
        /// any earlier true value.
        /// </summary>
        public static void SetPlacementDirection(IEnumerable<Element> elements, bool isFromStart, bool isFromEnd)
        {
            elements.ForEachExt(el =>
            {
                el.SetParameterValue(GLOBAL_PARAMETERS.PlacementIsFromStart, isFromStart);
                el.SetParameterValue(GLOBAL_PARAMETERS.PlacementIsFromEnd, isFromEnd);
            });
        }
    }

    public class SetStudPlacementDirectionParameters
    {
        private readonly TotalFrame _frame;
        private readonly Document _doc;

        public SetStudPlacementDirectionParameters(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        public void SetParameters()
        {
            // A null frame leaves every element unchanged.
            if (_frame != null)
            {
                switch (_frame.CommonWallFrameInfo.StudSpacingType)
                {
                    // For spacing from openings and ends, the left studs count from the start
                    // (true, false) and the right studs count from the end (false, true).
                    case DataClasses.DefaultConfig.Config.SpacingType.DoubleFromOpeningsAndEnds:
                    case DataClasses.DefaultConfig.Config.SpacingType.FromOpeningsAndEnds:
                        SetElementPlacementDirection.SetPlacementDirection(_frame.GetLeftStuds(_doc), true, false);
                        SetElementPlacementDirection.SetPlacementDirection(_frame.GetRightStuds(_doc), false, true);
                        break;
                    // All vertical frame beams get the same pair of values: Start gives (true,
                    // false), End gives (false, true), and any other spacing type gives (false,
                    // false).
                    default:
                        SetElementPlacementDirection.SetPlacementDirection(_frame.GetVerticalFrameBeams(_doc), _frame.CommonWallFrameInfo.StudSpacingType == DataClasses.DefaultConfig.Config.SpacingType.Start, _frame.CommonWallFrameInfo.StudSpacingType == DataClasses.DefaultConfig.Config.SpacingType.End);
                        break;
                }
            }
        }
    }
}
