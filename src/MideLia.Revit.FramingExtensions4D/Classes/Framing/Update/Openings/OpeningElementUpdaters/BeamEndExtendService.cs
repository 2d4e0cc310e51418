using Autodesk.Revit.DB;
using MideLia.ElementUtils;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters
{
    /// <summary>
    /// Writes the extend flags of the ends of a header or sill: an end is extended (into the member
    /// it meets) when the settings ask to extend at the kind of join that end has. Headers, sills
    /// and top support headers (the member type given) follow the same rule.
    /// </summary>
    public static class BeamEndExtendService
    {
        public static void SetStartExtended(Element beam, HorOpeningElementConnectionData connectionData,
            ExtendEndsData settings, StudType headerType)
        {
            if (settings == null)
            {
                return;
            }

            beam.SetStartExtended(IsExtended(settings.ExtendStart, connectionData));
        }

        public static void SetEndExtended(Element beam, HorOpeningElementConnectionData connectionData,
            ExtendEndsData settings, StudType headerType)
        {
            if (settings == null)
            {
                return;
            }

            beam.SetEndExtended(IsExtended(settings.ExtendEnd, connectionData));
        }

        /// <summary>
        /// L joins are extended for "L" and "any", T joins for "T" and "any", an end that meets
        /// nothing is not. Members whose ends have no join data (the members of header and sill
        /// frames) are extended whenever the setting asks for any join, like plates.
        /// </summary>
        private static bool IsExtended(ExtendEndType extendType, HorOpeningElementConnectionData connectionData)
        {
            if (connectionData == null)
            {
                return extendType != ExtendEndType.None;
            }

            switch (connectionData.Connection)
            {
                case TwoElementsConnectionType.L:
                    return extendType == ExtendEndType.ExtendWhenLConnection ||
                           extendType == ExtendEndType.ExtendWhenAnyConnection;
                case TwoElementsConnectionType.T:
                    return extendType == ExtendEndType.ExtendWhenTConnection ||
                           extendType == ExtendEndType.ExtendWhenAnyConnection;
                default:
                    return false;
            }
        }
    }
}
