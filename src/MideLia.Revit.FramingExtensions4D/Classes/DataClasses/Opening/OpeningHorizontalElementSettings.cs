using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// How a horizontal opening element (header, top support header or sill) is built when its
    /// type is custom: the custom connection of its members.
    /// </summary>
    public class OpeningHorizontalElementSettings
    {
        public OpeningHorizontalElementSettings()
        {
        }

        public OpeningHorizontalElementSettings(CustomConnectionBase customConnection)
        {
            CustomConnection = customConnection;
        }

        public CustomConnectionBase CustomConnection { get; set; }
    }
}
