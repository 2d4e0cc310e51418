using System.Collections.Generic;
using MideLia.CncUtils.Model.FileNamimg;

namespace MideLia.CncWood.FileNamings
{
    /// <summary>
    /// The parts a CNC export file name can be made of: the project name and object number of the
    /// export configuration, the exported host type, the base level of the host and the host's
    /// sort mark.
    /// </summary>
    public class NamePrefixesProviderCnc : INamePrefixesProvider
    {
        public const string ProjectName = "ProjectName";
        public const string ObjectNumber = "ObjectNumber";
        public const string HostType = "HostType";
        public const string Level = "Level";
        public const string SortMark = "SortMark";

        public List<string> GetPrefixes()
        {
            return new List<string> { ProjectName, ObjectNumber, HostType, Level, SortMark };
        }
    }
}
