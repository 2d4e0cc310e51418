using BTLxXml;
using MideLia.Common.ValueProviders.Interfaces;

namespace MideLia.CncWood.Service.CncDataFormat.Implementations.Btlx
{
    /// <summary>
    /// Turns a beam of a framed host into a BTLx part with its processings; null when the beam
    /// can't be turned into one.
    /// </summary>
    public interface IBeamAsPartProvider : IValueProvider<BeamAsPartProviderArgs, PartType>
    {
    }
}
