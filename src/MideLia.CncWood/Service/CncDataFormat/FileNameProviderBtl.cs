/*
 * Builds one BTL file name for a list of parsed frame hosts. The injected provider names the first
 * host's element, and each later host adds its sort mark after an underscore.
 */
using Autodesk.Revit.DB;
using MideLia.CncUtils.Model.FileNamimg.Providers;
using System.Collections.Generic;
using MideLia.CncWood.Service.Frame.LayeredFrame.Parsed;
using MideLia.ElementExtentions.StorageClasses.CNC;

namespace MideLia.CncWood.Service.CncDataFormat
{
    public class FileNameProviderBtl : IFileNameProvider
    {
        INameProvider<Element> _nameProvider;
        public string FileExtention { get; set; } = ".btl";

        public FileNameProviderBtl(INameProvider<Element> nameProvider)
        {
            _nameProvider = nameProvider;
        }
        public string GenerateFileName(List<IParsedHost> parsedFrames)
        {
            // An empty list throws here, because index 0 is read before the loop.
            string result = _nameProvider.Provide(parsedFrames[0].Frame.HostElement);
            // For hosts A, B and C this gives NameA_MarkB_MarkC.btl.
            for (int i = 1; i < parsedFrames.Count; i++)
            {
                result += "_" + parsedFrames[i].Frame.HostElement.GetFM_SortMark(true);
            }
            // The extension is appended as it stands, so it needs its own leading dot.
            result += FileExtention;
            return result;
        }
    }
}
