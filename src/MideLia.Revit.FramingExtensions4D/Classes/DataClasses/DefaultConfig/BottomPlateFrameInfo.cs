namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The bottom plate settings as older configurations stored them; read only to be migrated
    /// into the plate settings (see ObsoletePlateSettingsMigrator).
    /// </summary>
    public class BottomPlateFrameInfo : BottomPlateFrameInfoSingle
    {
    }
}
