namespace MideLia.CncUtils.ExportDestination.Model
{
    /// <summary>
    /// Where the CNC files of an export are written: into a new folder next to the project file
    /// (Revit), or into a folder the user chose (Folder).
    /// </summary>
    public enum CncExportDirectoryLocation
    {
        Revit,
        Folder
    }
}
