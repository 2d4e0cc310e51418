using MideLia.Utilities.AppDomainUtils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings
{
    /// <summary>
    /// The framing tool's own settings kept in the tools folder (not per frame): how the studs
    /// between openings are aligned.
    /// </summary>
    public class ToolSettings
    {
        private const string DefaultConfigFileName = "ToolSettings.xml";

        public StudsBetweenOpeningOptions StudsBetweenOpeningOptions { get; set; } = new StudsBetweenOpeningOptions();

        /// <summary>
        /// The settings stored in the tools folder; new default settings when the file is missing
        /// or cannot be read.
        /// </summary>
        public static ToolSettings GetConfig()
        {
            try
            {
                string path = ApplicationData.GetFileNameInToolsFolder(DefaultConfigFileName, false);
                if (System.IO.File.Exists(path))
                {
                    if (ApplicationData.DeserializeXmlFromPath(typeof(ToolSettings), path) is ToolSettings stored)
                    {
                        if (stored.StudsBetweenOpeningOptions == null)
                        {
                            stored.StudsBetweenOpeningOptions = new StudsBetweenOpeningOptions();
                        }
                        return stored;
                    }
                }
            }
            catch
            {
            }
            return new ToolSettings();
        }
    }
}
