/*
 * Reports whether a DocumentsType scope covers linked documents, the current document, or both.
 * LikedAndCurrentDocuments is the one value for which both methods return true.
 */
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules.Model.SubModel2D;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    public static class DocumentsTypeExtensions
    {
        /// <summary>
        /// Returns true for LinkedDocuments and LikedAndCurrentDocuments; any other value gives
        /// false.
        /// </summary>
        public static bool IncludesLinkedDocuments(this DocumentsType docType)
        {
            return docType == DocumentsType.LinkedDocuments || docType == DocumentsType.LikedAndCurrentDocuments;
        }

        public static bool IncludesCurrentDocument(this DocumentsType docType)
        {
            return docType == DocumentsType.CurrentDocument || docType == DocumentsType.LikedAndCurrentDocuments;

        }

    }
}
