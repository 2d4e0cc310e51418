using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    /// <summary>
    /// Marks the members placed by a custom block as one frame module (FM): the module type is the
    /// name of the block's configuration, the mark is given by the caller.
    /// </summary>
    public class CustomJoinFmModuleManager
    {
        private readonly CustomConnectionBase _connection;

        public CustomJoinFmModuleManager(CustomConnectionBase connection)
        {
            _connection = connection;
        }

        public void SetFmModuleParameters(List<FamilyInstance> beams, string fmModuleMark)
        {
            FmModuleWriter.SetFmModuleParameters(beams, _connection?.Definition?.ConfigurationName ?? string.Empty, fmModuleMark);
        }
    }
}
