using System;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Exceptions
{
    /// <summary>
    /// The project has no dimension type with the id a rule asks for.
    /// </summary>
    public class DimensionTypeNotFoundException : Exception
    {
        public DimensionTypeNotFoundException(int id)
            : base("The project has no dimension type with id " + id + ".")
        {
            Id = id;
        }

        public int Id { get; private set; }
    }
}
