namespace MideLia.CncWood.Commands
{
    /// <summary>
    /// The help of the CNC export tools.
    /// </summary>
    public static class cEHelp
    {
        /// <summary>
        /// The help address given by the component's "HelpURL" parameter in the product package;
        /// null when the package names none.
        /// </summary>
        public static string GetHelpURL()
        {
            return CurrentComponent.Component.Parameters.GetValue("HelpURL");
        }
    }
}
