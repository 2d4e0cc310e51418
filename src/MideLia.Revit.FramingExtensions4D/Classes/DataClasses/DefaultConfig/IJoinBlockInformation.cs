/*
 * Internal contract exposing block length, maximum block spacing, a bottom-offset flag and a side
 * stud offset.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    internal interface IJoinBlockInformation
    {
        double BlockLength { get; set; }
        double BlockMaxSpacing { get; set; }
        bool BlockBottomOffset { get; set; }
        double SideStudOffset { get; set; }
    }
}
