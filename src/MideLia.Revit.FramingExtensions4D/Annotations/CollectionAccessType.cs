/*
 * Flags for how a method uses a collection; UpdatedContent (6) sets the ModifyExistingContent bit
 * plus an unnamed bit 4.
 */
using System;

namespace MideLia.Revit.FramingExtensions4D.Annotations
{
    [Flags]
    public enum CollectionAccessType
    {
        None = 0,
        Read = 1,
        ModifyExistingContent = 2,
        UpdatedContent = 6
    }
}
