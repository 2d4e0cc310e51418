/*
 * Holds the code-behind of a resource dictionary and a multi-value converter that narrows a list
 * of ElementAndIdAndName entries to one Revit category. The converter takes the list as the first
 * bound value. It reads the category ElementId from the second value, or from the third when the
 * second is not an ElementId, and keeps entries whose Elem is null or belongs to that category.
 * Because the converter is also a MarkupExtension that returns itself, XAML can create it inline
 * without a resource entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using MideLia.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.View
{
    public partial class TabTemplates : ResourceDictionary
    {
        public TabTemplates()
        {
        }

        public class MultiBindingCategories2 : MarkupExtension, IMultiValueConverter
        {
            public object Convert(object[] values, Type targetType, object parameter,
                System.Globalization.CultureInfo culture)
            {
                try
                {
                    if (values.Length > 1)
                    {
                        // ToList makes a copy, so RemoveAll never changes the bound source list.
                        var res = ((List<ElementAndIdAndName>)values[0]).ToList();

                        if (values[1] is ElementId)
                        {
                            ElementId CatId = (ElementId)values[1];
                            // An invalid id means no filtering, and the original list object is
                            // returned rather than an array.
                            if (CatId != ElementId.InvalidElementId)
                            {
                                // Entries with a null Elem are always kept; for example, entries
                                // [null Elem, item in category A, item in category B] with CatId A
                                // give a two-item array of the first two.
                                res.RemoveAll(x => x.Elem != null && x.Elem.Category.Id != CatId);
                                return res.ToArray();
                            }
                            else return values[0];
                        }
                        // This is reached only when values[1] is not an ElementId; with exactly
                        // two values this index throws and the catch returns values[0].
                        if (values[2] is ElementId)
                        {
                            ElementId CatId = (ElementId)values[2];
                            if (CatId != ElementId.InvalidElementId)
                            {
                                res.RemoveAll(x => x.Elem != null && x.Elem.Category.Id != CatId);
                                return res.ToArray();
                            }
                            else return values[0];
                        }
                    }
                }
                catch
                {
                }

                // This is the result for fewer than two values, for no ElementId in either slot,
                // and for any exception such as a failed cast.
                return values[0];
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
                System.Globalization.CultureInfo culture)
            {
                // The converter is one-way, so binding back is not supported.
                throw new NotSupportedException("Not implemented");
            }

            public override object ProvideValue(IServiceProvider serviceProvider)
            {
                return this;
            }
        }
    }
}
