using System;
using Autodesk.Revit.DB;
using MideLia.Common.Persistance.ExtendedData;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The identity an opening had when it was framed, stored on the opening, so a copy of the
    /// opening (made with a copied frame) can be told from the original.
    /// </summary>
    public class FrameOpeningidentityInfo
    {
        private static readonly GeneralElementSchema<FrameOpeningidentityInfo> Schema =
            new GeneralElementSchema<FrameOpeningidentityInfo>(new Guid("89233d35-c09d-4945-9591-0fec18743db6"),
                "FrameOpeningIdentityInfo", "The identity of a framed opening", "Info");

        public string OpeningUniqueId { get; set; }

        /// <summary>
        /// Stores the opening's UniqueId on the opening.
        /// </summary>
        public static void Persist(Element opening)
        {
            Schema.SaveInfo(opening, new FrameOpeningidentityInfo { OpeningUniqueId = opening.UniqueId });
        }
    }
}
