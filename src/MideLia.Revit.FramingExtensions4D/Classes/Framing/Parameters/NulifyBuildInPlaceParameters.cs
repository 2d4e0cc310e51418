/*
 * Keeps a frame and document and can gather that frame's beam instances of nine stud types,
 * covering the vertical, ridge, cover, pad, cripple and trimmer studs. SetBuildInPlaceToFalse
 * currently has an empty body.
 */
using System.Collections.Generic;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Parameters
{
    public class NulifyBuildInPlaceParameters
    {
        private readonly DataClasses.TotalFrame _frame;
        private readonly Document _doc;

        public NulifyBuildInPlaceParameters(DataClasses.TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        public void SetBuildInPlaceToFalse()
        {
        }

        /// <summary>
        /// Asks the frame for the beams of the listed stud types in this document and returns them
        /// as family instances.
        /// </summary>
        private List<FamilyInstance> GetBeamsToNulify()
        {
            return _frame.GetBeams(_doc, new List<StudType>
            {
                StudType.VerticalStud,
                StudType.RidgeStud,
                StudType.TopCover,
                StudType.BottomPad,
                StudType.TopCrippleStud,
                StudType.TopCrippleRidgeStud,
                StudType.BottomCripleStud,
                StudType.BottomTrimmerStud,
                StudType.TopTrimmerStud,
            });
        }
    }
}
