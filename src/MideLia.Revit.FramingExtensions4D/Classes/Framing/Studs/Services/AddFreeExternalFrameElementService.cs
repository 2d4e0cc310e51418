/*
 * Lets the user attach line-based beams that are not part of a frame to a single frame as
 * externally added elements, or detach them again. Adding uses the current pre-selection that
 * passes NonFrameLineBasedBeamSelectionFilter or, if that is empty, prompts repeatedly until the
 * user picks nothing. The frame is then chosen through a stud, each element is registered and
 * tagged with the host's UniqueId, and the frame is persisted. Removing loops over single picks,
 * resolving each element's frame and host and persisting the frame after every removal.
 */
using System.Collections.Generic;
using MideLia.Revit.FramingExtensions4D.Classes.Selection;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using Autodesk.Revit.UI.Selection;
using System.Linq;

using MideLia.ElementUtils;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Selection.Filters;
namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Services
{
    public class AddFreeExternalFrameElementService
    {
        /// <summary>
        /// Document that the prompts and selections run against, set once in the constructor.
        /// </summary>
        private readonly UIDocument _uiDoc;
        public AddFreeExternalFrameElementService(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        public Result PromtToAddExternalFreeFrameElement()
        {
            // Collects picks across prompt rounds. If the user cancels at once it stays empty, and
            // the method returns Cancelled.
            List<Element> elements = new List<Element>();
            ISelectionFilter selectionFilter = new NonFrameLineBasedBeamSelectionFilter();

     var list = SelectionUtils.GetElementsFromSelection(_uiDoc, selectionFilter);
            if (!list.Any())
            {
                while (true)
                {

                    var singleSelected = SelectionUtils.PromptUserToSelectInModel(
                        _uiDoc,
                        ObjectType.Element, selectionFilter,
                        Ac.Mui.Localization.GetString("globalMessageSelectExternalSplitingElements"),
                        allowNonSelection: true);
                    if (singleSelected != null)
                    {
                        // An element picked twice is added only once, compared by ElementId.
                        if (elements.All(x => x.Id != singleSelected.Id))
                        {
                            elements.Add(singleSelected);
                        }
                    }
                    else
                    {
                        // A null pick means the user has finished selecting.
                        break;
                    }


                }
            }
            else
            {
                elements = list;
            }


            if (elements.Any())
            {
                // Only the first frame of the chosen host receives the elements.
                var framedHost = WallStudSelectionManager.GetSingleFrameFromStud(_uiDoc);
                if (framedHost != null)
                {

                    var localFrame = framedHost.Frames[0];
                    foreach (var baseCurveBeam in elements)
                    {
                        AddExternalFreeElement(localFrame, framedHost.FrameHost, baseCurveBeam);
                    }
                    // The frame is persisted once, after all elements are added.
                    localFrame.PersistOn(framedHost.FrameHost, localFrame.LayerInfo.MainLayer, false);
                    return Result.Succeeded;
                }
            }



            return Result.Cancelled;
        }

        public Result PromtToRemoveExternalFreeFrameElement()
        {
            var additionalStudFilter = new AddedExternalFreeFrameelementSelectionFilter();

            // Becomes true after the first successful removal, so removing at least one element
            // yields Succeeded even if a later round stops.
            bool res = false;
            while (true)
            {
                try
                {
                    var selectedFrameElement = SelectionUtils.PromptUserToSelectInModel(
                        _uiDoc,
                        ObjectType.Element, additionalStudFilter,
                        Ac.Mui.Localization.GetString("globalMessageSelectExternalElement"),
                        allowNonSelection: true);

                    if (selectedFrameElement == null)
                    {
                        break;
                    }


                    // A pick whose frame or host cannot be resolved ends the loop instead of
                    // prompting again.
                    var frame = additionalStudFilter.GetFrame(selectedFrameElement);
                    if (frame == null)
                    {
                        break;
                    }

                    var frameHost =
                        ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(selectedFrameElement);

                    if (frameHost == null)
                    {
                        break;
                    }


                    frame?.ExternalAdditionalFrameElements.AddedExternalFrameElements.Remove(selectedFrameElement);
                    frame.PersistOn(frameHost, frame.LayerInfo.MainLayer, false);
                    res = true;
                }
                catch
                {
                    // Any exception, including one raised by the prompt, ends the loop. Removals
                    // already persisted stay in place.
                    break;
                }
            }




            return res ? Result.Succeeded : Result.Cancelled;
        }

        /// <summary>
        /// Creates the repository on first use and adds the element with the
        /// VerAdditionalElementSupportStud type. It then stores stud info on the element pointing
        /// to the host's UniqueId through StudInfo.PersistOn. Nothing happens when the frame or its
        /// ExternalAdditionalFrameElements is null.
        /// </summary>
        private static void AddExternalFreeElement(TotalFrame frame, FramingHost frameHost,
            Element copiedFrameElement)
        {

            if (frame?.ExternalAdditionalFrameElements != null)
            {
                if (frame.ExternalAdditionalFrameElements.AddedExternalFrameElements == null)
                {
                    frame.ExternalAdditionalFrameElements.AddedExternalFrameElements =
                        new CopiedFrameElementsRepository();
                }

                frame.ExternalAdditionalFrameElements.AddedExternalFrameElements?.Add(copiedFrameElement,
                    StudType.VerAdditionalElementSupportStud);
                StudInfo.PersistOn(copiedFrameElement, frameHost.UniqueId, string.Empty);

            }
        }
    }
}
