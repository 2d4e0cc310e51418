using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace MideLia.Revit.InsertExtensions.Model.Connection
{
    /// <summary>
    /// Connection kinds as the insertion sees them.
    /// </summary>
    public static class ConnectionTypeExtensions
    {
        /// <summary>
        /// Own nested connections place details on the host's own nested elements, so the flip
        /// state is taken from the connected element.
        /// </summary>
        public static bool IsOwnNestedConnection(this ConnectionType connectionType)
        {
            return connectionType == ConnectionType.VerticalOwnNestedConnections ||
                   connectionType == ConnectionType.HorizontalOwnNestedConnections;
        }
    }
}
