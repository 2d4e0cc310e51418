namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The top plate settings as older configurations stored them; read only to be migrated into
    /// the plate settings (see ObsoletePlateSettingsMigrator).
    /// </summary>
    public class TopPlateFrameInfo : TopPlateFrameInfoSingle
    {
    }
}
