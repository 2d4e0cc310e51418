using System.Xml.Serialization;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// Settings of a group of braces: the type of the braces (from the base) and the type of the
    /// horizontal members that close the group.
    /// </summary>
    public class BraceGroupSettings : CommonTypeInfoBase
    {
        public BraceGroupSettings()
        {
        }

        public BraceGroupSettings(CommonTypeInfoBase braceType) : base(braceType)
        {
            HorizontalType = new CommonTypeInfoBase(braceType);
        }

        /// <summary>
        /// The type of the horizontal members of the group.
        /// </summary>
        public CommonTypeInfoBase HorizontalType { get; set; } = new CommonTypeInfoBase();
    }
}
