namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
public class WallPlusConfigRepository { }
}
