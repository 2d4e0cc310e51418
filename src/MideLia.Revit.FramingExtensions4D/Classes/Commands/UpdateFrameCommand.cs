/*
 * Lets the user pick framed walls and rebuilds each picked frame with the updater chosen for its
 * host and frame, one after another, in the order the pick returns them.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update;

namespace MideLia.Revit.FramingExtensions4D.Classes.Commands
{
    /// <summary>
    /// Job 2: rebuilds every frame of the picked hosts from its stored settings.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class UpdateFrameCommand : FramingCommandBase
    {
        protected override string Caption => "Update Frame";

        protected override Result Run(UIDocument uiDoc, ref string message)
        {
            foreach (var (frameHost, frame) in PickFrames(uiDoc, "Select the framed walls to update"))
            {
                // A true result from UpdateFrame returns Cancelled at once, so frames later in the
                // pick are not updated; getting through the whole loop returns Succeeded.
                if (FramingUpdater.GetUpdaterForFrame(frameHost, frame).UpdateFrame(frame))
                {
                    return Result.Cancelled;
                }
            }
            return Result.Succeeded;
        }
    }
}
