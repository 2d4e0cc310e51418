// Stands in for the host's API (Autodesk.Revit.UI.Events.IdlingEventArgs): the arguments of the host's idle event.
using System;

namespace Autodesk.Revit.UI.Events
{
    public class IdlingEventArgs : EventArgs
    {
        public bool RaiseWithoutDelay { get; private set; }

        public void SetRaiseWithoutDelay()
        {
            RaiseWithoutDelay = true;
        }
    }
}
