/*
 * Applies copy options to matching template and project elements of one type, returning the
 * resulting elements.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Assembly.TemplateProject.CopyStandarts
{
    public interface ICopyOptions
    {
        List<Element> ApplyCopyOptions<T>(List<T> templateElements, List<T> projectElements) where T : Element;
    }
}
