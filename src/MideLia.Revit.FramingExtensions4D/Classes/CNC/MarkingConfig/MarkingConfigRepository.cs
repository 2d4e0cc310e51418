using MideLia.Repository.Common;

namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    /// <summary>
    /// The marking configurations kept in one folder (MarkingConfigVM.GetPath of an export
    /// configuration's folder), with the name of the default one.
    /// </summary>
    public class MarkingConfigRepository : XmlConfigurationRepositoryBase<MarkingConfigVM>
    {
        public MarkingConfigRepository(string path) : base(path)
        {
        }
    }
}
