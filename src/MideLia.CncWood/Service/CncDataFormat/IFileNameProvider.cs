using System.Collections.Generic;
using MideLia.CncWood.Service.Frame.LayeredFrame.Parsed;

namespace MideLia.CncWood.Service.CncDataFormat
{
    /// <summary>
    /// Names the CNC file written for one or more frames; the name ends with FileExtention.
    /// </summary>
    public interface IFileNameProvider
    {
        string FileExtention { get; set; }

        string GenerateFileName(List<IParsedHost> parsedFrames);
    }
}
