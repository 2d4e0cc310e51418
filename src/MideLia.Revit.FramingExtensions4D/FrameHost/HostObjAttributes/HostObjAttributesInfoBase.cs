using HostType = global::Autodesk.Revit.DB.HostObjAttributes;

namespace MideLia.Revit.FramingExtensions4D.FrameHost.HostObjAttributes
{
    /// <summary>
    /// A host type (wall, floor or roof type) as kept in configurations: its name and UniqueId.
    /// </summary>
    public class HostObjAttributesInfoBase
    {
        public HostObjAttributesInfoBase()
        {
        }

        public HostObjAttributesInfoBase(HostType hostType)
        {
            if (hostType != null)
            {
                Name = hostType.Name;
                UniqueId = hostType.UniqueId;
            }
        }

        public string Name { get; set; }

        public string UniqueId { get; set; }
    }
}
