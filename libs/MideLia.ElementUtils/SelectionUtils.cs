using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace MideLia.ElementUtils
{
    /// <summary>Asking the user to pick in the model, and reading and clearing the selection.</summary>
    public static class SelectionUtils
    {
        /// <summary>Empties the current selection.</summary>
        public static void ClearSelection(this UIDocument uiDoc)
        {
            uiDoc?.Selection.SetElementIds(new List<ElementId>());
        }

        /// <summary>
        /// The currently selected elements that pass the filter (all selected elements without a filter).
        /// </summary>
        public static List<Element> GetElementsFromSelection(this UIDocument uiDoc, ISelectionFilter filter)
        {
            var result = new List<Element>();
            if (uiDoc == null)
                return result;
            foreach (var id in uiDoc.Selection.GetElementIds())
            {
                var element = uiDoc.Document.GetElement(id);
                if (element != null && (filter == null || filter.AllowElement(element)))
                    result.Add(element);
            }
            return result;
        }

        /// <summary>
        /// Asks the user to pick one object of the given kind that passes the filter and returns
        /// the picked reference; null when the user cancels.
        /// </summary>
        public static Reference PromptUserToSelectInModelReference(this UIDocument uiDoc, ObjectType objectType,
            ISelectionFilter filter, string prompt)
        {
            if (uiDoc == null)
                return null;
            try
            {
                return filter != null
                    ? uiDoc.Selection.PickObject(objectType, filter, prompt)
                    : uiDoc.Selection.PickObject(objectType, prompt);
            }
            catch (OperationCanceledException)
            {
                return null;
            }
        }

        /// <summary>
        /// Asks the user to pick one element that passes the filter and returns it; null when the
        /// user picks nothing (cancels). With allowNonSelection an empty pick is a normal answer
        /// (e.g. ending a pick loop); without it the user is told that nothing was selected.
        /// </summary>
        public static Element PromptUserToSelectInModel(this UIDocument uiDoc, ObjectType objectType,
            ISelectionFilter filter, string prompt, bool allowNonSelection = false)
        {
            if (uiDoc == null)
                return null;
            var reference = PromptUserToSelectInModelReference(uiDoc, objectType, filter, prompt);
            if (reference == null)
            {
                if (!allowNonSelection)
                    TaskDialog.Show(prompt ?? string.Empty, "Nothing was selected.");
                return null;
            }
            return uiDoc.Document.GetElement(reference);
        }
    

        /// <summary>
        /// Asks the user to pick one element that passes the filter and returns it with the point
        /// where it was picked (null for both when the user picks nothing).
        /// </summary>
        public static Element PromptUserToSelectInModel(this UIDocument uiDoc, ObjectType objectType,
            ISelectionFilter filter, string prompt, out XYZ pickedPoint)
        {
            pickedPoint = null;
            if (uiDoc == null)
                return null;
            var reference = PromptUserToSelectInModelReference(uiDoc, objectType, filter, prompt);
            if (reference == null)
            {
                TaskDialog.Show(prompt ?? string.Empty, "Nothing was selected.");
                return null;
            }
            pickedPoint = reference.GlobalPoint;
            return uiDoc.Document.GetElement(reference);
        }
    }
}
