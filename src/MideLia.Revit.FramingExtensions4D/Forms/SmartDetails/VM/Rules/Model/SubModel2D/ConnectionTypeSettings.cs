using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules.Model.SubModel2D
{
    /// <summary>
    /// Which connections of the element a rule places details at; EnabledGroupBox tells whether
    /// the rule's page lets the user choose them.
    /// </summary>
    public class ConnectionTypeSettings
    {
        public ConnectionType ConnectionType { get; set; } = ConnectionType.none;

        public bool EnabledGroupBox { get; set; }
    }
}
