namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel
{
public class JoinedOpeningConfig { }
}
