using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    /// <summary>
    /// Whether the members of a join item are built in place (on site, not in the prefabricated
    /// panel) and whether they are linked to the connected wall.
    /// </summary>
    public class ItemBuildInPlaceSettings
    {
        public bool BuildInPlace { get; set; }

        public bool LinkToConnectedWall { get; set; }

        /// <summary>
        /// Writes the settings on the member.
        /// </summary>
        public void SetTo(FamilyInstance beam)
        {
            if (beam == null)
            {
                return;
            }
            beam.SetBuildInPlace(BuildInPlace);
            beam.SetLinkToConnectedWall(LinkToConnectedWall);
        }
    }
}
