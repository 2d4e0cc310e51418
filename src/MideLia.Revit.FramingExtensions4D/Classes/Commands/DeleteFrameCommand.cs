using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace MideLia.Revit.FramingExtensions4D.Classes.Commands
{
    /// <summary>
    /// Job 2: deletes the frames of the picked hosts: their members and their stored data.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class DeleteFrameCommand : FramingCommandBase
    {
        protected override string Caption => "Delete Frame";

        protected override Result Run(UIDocument uiDoc, ref string message)
        {
            foreach (var (frameHost, frame) in PickFrames(uiDoc, "Select the framed walls to delete the frame of"))
            {
                new FrameDeleter(frameHost.Document).Delete(frame);
                frame.DeleteFrameFrom(frameHost);
            }
            return Result.Succeeded;
        }
    }
}
