using System.Collections.Generic;
using MideLia.CncWood.Service.Frame.LayeredFrame.Parsed;

namespace MideLia.CncWood.Service.CncDataFormat
{
    /// <summary>
    /// A CNC file format: first the parsed frames are turned into the format's jobs, then the jobs
    /// are written to their files.
    /// </summary>
    public interface ICncFormat
    {
        /// <summary>
        /// Prepares the jobs for the given frames; true when there is anything to write.
        /// </summary>
        bool FormatDataForPersistance(List<IParsedHost> parsedFrames);

        /// <summary>
        /// Writes the prepared jobs; true when at least one file was written.
        /// </summary>
        bool PersistData();
    }
}
