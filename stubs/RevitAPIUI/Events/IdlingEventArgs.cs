// Stands in for the host's API (Autodesk.Revit.UI.Events.IdlingEventArgs): the type only, as the add-in imports its
// namespace and handles no idle event.
using System;

namespace Autodesk.Revit.UI.Events
{
    public class IdlingEventArgs : EventArgs
    {
    }
}
