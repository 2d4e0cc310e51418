/*
 * Opens the shared modify dialog for structural framing. It collects elements of that category
 * through a category selector, shows the dialog preloaded with them, and reports success only when
 * the dialog closes with OK. With no elements found it shows a message and returns Failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MideLia.ElementExtentions;
using MideLia.ElementUtils;
using MideLia.Revit.Extentions.Common.Forms;
using MideLia.Revit.Extentions.UValue;
using MideLia.Revit.Extentions.UValue.ElementBrowserInh;
using MideLia.Revit.Extentions.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
	public static class ModifyStructuralFramingsForm
	{
		public static Result ModifyStructuralFramingTypes(UIApplication uiApp)
		{
			// Gathers the documents reachable from the active one; the same list is passed to both
			// the form constructor and ShowDialog.
			List<Document> allOpenedDocuments = DocumentUtils.GetAllDocuments(uiApp.ActiveUIDocument.Document);

			ModifyForm modifyElementForm = new ModifyForm(uiApp, allOpenedDocuments,
				new List<ElementInfoCS>(), new HashSet<ElementInfoCS>(), "ModifyStrFraming.xml");

			modifyElementForm.HideExportoExcelButton();

			BuiltInCategory predefinedCat= BuiltInCategory.OST_StructuralFraming;

			SelectCategoryInh catForm = new SelectCategoryInh(uiApp, null);
			catForm.PredefinedCategory = predefinedCat;
			((SelectCategoryModify2)catForm).GetAllCategories();
			// Each found element is wrapped as an ElementInfoCS created with true. The list serves
			// both as the dialog's elements and as its initial selection set.
			List<ElementInfoCS> initialElements = ((SelectCategoryModify2)catForm).Elements.Select(
				  e => new ElementInfoCS(e, true)).ToList();

			if (initialElements.Count > 0)
			{
				modifyElementForm.ShowDialog(uiApp, allOpenedDocuments,
					initialElements, new HashSet<ElementInfoCS>(initialElements), new UValueElementInfoControlerTruss("_ElementInfoDataStrFraming.xml"), predefinedCat, true);

				// Closing the dialog any way other than OK falls through to Result.Failed, the
				// same result as finding no elements.
				if (((System.Windows.Forms.Form)modifyElementForm).DialogResult == System.Windows.Forms.DialogResult.OK)
				{
					return Result.Succeeded;
				}
			}
			else
			{
				MessageBoxUtilities.ShowMessage1("No Structural Framing Types found in project.", System.Windows.Forms.MessageBoxIcon.Exclamation, true, false);
			}
			return Result.Failed;
		}

		private static Predicate<Element> GetAdditionalFilter(bool isModifyFloorTrusses, Predicate<Element> isFloorTrussPredicate)
		{
			if (isModifyFloorTrusses)
			{
				return isFloorTrussPredicate;
			}
			else
			{
				return (x) => !isFloorTrussPredicate(x);
			}
		}
	}
}
