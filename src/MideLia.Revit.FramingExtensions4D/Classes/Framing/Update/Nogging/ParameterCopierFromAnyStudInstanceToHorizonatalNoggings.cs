/*
 * Copies stud values onto horizontal noggings through hashtag-prefixed construction parameters.
 * For each nogging family it takes the parameter names from one nogging, reads the value of each
 * name without its "#" from the frame's first vertical stud, and writes that value into the "#"
 * parameter on every nogging of that family.
 */
using System.Collections.Generic;
using System.Linq;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Classes.Utils.Parameters;
using MideLia.ElementUtils;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging
{
    public class ParameterCopierFromAnyStudInstanceToHorizonatalNoggings
    {
        readonly TotalFrame _frame;
        readonly Document _doc;

        public ParameterCopierFromAnyStudInstanceToHorizonatalNoggings(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        /// <summary>
        /// Nothing happens when the frame or document is null, or, in the private overload, when
        /// the frame has no vertical beam to read from.
        /// </summary>
        public void Copy()
        {
            if (_frame != null && _doc != null)
            {
                var stud = _frame.GetVerticalFrameBeams(_doc).FirstOrDefault();

                var horizontalNoggings = _frame?.GetHorizontalNoggingBeams(_doc);

                Copy(horizontalNoggings, stud);
            }
        }

        void Copy(IEnumerable<FamilyInstance> horizontalNoggings, Element stud)
        {
            try
            {
                if (horizontalNoggings != null && stud != null)
                {
                    // Parameter names are read once per family from its first instance and then
                    // applied to every instance of that family. Any exception stops the copy and
                    // is swallowed, leaving values already written in place.
                    foreach (var familyInstances in horizontalNoggings.GroupBy(x => x.Symbol.Family.Id))
                    {
                        //groups same types of noggings
                        var parameterValueAndDestinationParameterName =
                            GetParameterValues(familyInstances.FirstOrDefault(), stud);

                        foreach (var nogging in familyInstances)
                        {

                            foreach (var valueAndParameterName in parameterValueAndDestinationParameterName)
                            {
                                nogging.SetParameterValue(valueAndParameterName.DestinationParameterName,
                                    valueAndParameterName.ParameterValue);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Example: a nogging parameter "#Grade" reads "Grade" from the stud and targets "#Grade".
        /// Pairs whose stud value is null are dropped, so those nogging parameters are not
        /// overwritten.
        /// </summary>
        static List<ParameterValueAndDestinationParameterName> GetParameterValues(Element nogging, Element stud)
        {
            var parametersToCopy = NoggingUpdaterUtils.GetConstructionGroupParameterWithHashtag(nogging);

            var parameterValuesAndDestinationParameterNames = new List<ParameterValueAndDestinationParameterName>();

            foreach (var tuple in parametersToCopy)
            {
                parameterValuesAndDestinationParameterNames.Add(new ParameterValueAndDestinationParameterName()
                {
                    SourceParameterName = tuple.Item2, DestinationParameterName = tuple.Item1, ParameterValue =
                        stud.GetParameterValue(tuple.Item2)
                });
            }

            parameterValuesAndDestinationParameterNames.RemoveAll(x => x.ParameterValue == null);

            return parameterValuesAndDestinationParameterNames;
        }

        class ParameterValueAndDestinationParameterName
        {
            public string SourceParameterName { get; set; }
            public string DestinationParameterName { get; set; }
            public object ParameterValue { get; set; }
        }
    }
}
