/*
 * Copies a default opening-frame configuration onto one FrameOpening. ApplyDeault assigns the
 * settings object first, because OffsetInfo is read from it next. It then fills the header, top
 * support header and sill from the config, and updates the trimmer, king, bottom-cripple and
 * top-cripple stud managers in that order. ClearOpeningElementsExceptCripples edits the opening's
 * own settings in place and then reruns ApplyDeault with them. Both public entry points catch
 * every exception, so a failure part way leaves the opening partly updated.
 */
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using Autodesk.Revit.DB;
using MideLia.GeometryAnalyzer.ValueObjects;
using System.Windows;
using System.ComponentModel.Design;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows.Media.TextFormatting;
using System.Runtime.Remoting.Messaging;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class FrameOpeningSettingsApplyer
    {
        public FrameOpeningSettingsApplyer()
        {
        }

        /// <summary>
        /// Header, sill and manager values are read from defaultConfig directly, not from the newly
        /// assigned OpeningSettings. When ClearOpeningElementsExceptCripples calls this,
        /// defaultConfig is the opening's own current OpeningSettings.
        /// </summary>
        public static void ApplyDeault(FrameOpening fOpening, DefaultOpeningFrameInfoBase defaultConfig, Document doc, TotalFrame frame)
        {
            try
            {
                // This must stay before the OffsetInfo assignment, which reads
                // fOpening.OpeningSettings and would otherwise see the previous settings object.
                fOpening.OpeningSettings = ObjectCopier.CloneXML(defaultConfig);

                // OffsetInfo is taken from the opening's own copy of the settings, so it is not
                // shared with defaultConfig.
                fOpening.OpeningInfo.OffsetInfo = fOpening.OpeningSettings.OffsetInfo;
                fOpening.OpeningHeader.HeaderType = defaultConfig.HeaderType;
                fOpening.OpeningHeader.IsSkylightLike = defaultConfig.HeaderIsSkylightLike;
                fOpening.OpeningHeader.RotateBySlope = defaultConfig.HeaderRotateBySlope;

                fOpening.TopSupportHeader.HeaderType = defaultConfig.TopSupportHeaderType;
              

                fOpening.OpeningSill.SillType = defaultConfig.SillType;
                fOpening.OpeningSill.IsSkylightLike = defaultConfig.SillIsSkylightLike;
                fOpening.OpeningSill.RotateBySlope = defaultConfig.SillRotateBySlope;

               
                // The trimmer manager is the only one updated through TrimmerVM, and the only step
                // that needs doc and frame; the two false arguments are passed as they stand.
                TrimmerVM.UpdateTrimmerManager(fOpening.TrimmerStudsManager, defaultConfig.CustomTrimmerType, doc, frame, false, false);
                ApplyDefaultToKingManager(fOpening.KingStudsManager, defaultConfig);
                ApplyDefaultToBottomCrippleManager(fOpening.BottomCrippleStudsManager, defaultConfig);
                // Overload resolution picks the private DefaultOpeningFrameInfoBase version here,
                // not the public JoinedCrippleSettings one.
                ApplyDefaultToTopCrippleManager(fOpening.TopCrippleStudsManager, defaultConfig);
            }
            catch
            {
            }
        }

        /// <summary>
        /// The right count is copied from the left one just set, so both sides always get
        /// KingStudCount; a count of 0 leaves both sides with no king studs.
        /// </summary>
        static void ApplyDefaultToKingManager(KingStudManager kingStudsManager, DefaultOpeningFrameInfoBase defaultConfig)
        {
            kingStudsManager.CountLeft = defaultConfig.KingStudCount;
            kingStudsManager.CountRight = kingStudsManager.CountLeft;
            kingStudsManager.ClearSpacing = defaultConfig.KingStudSpacing;
        }

        /// <summary>
        /// Both side counts and StudCount all take BottomCrippleStudCount, so left and right stay
        /// symmetric.
        /// </summary>
        public static void ApplyDefaultToBottomCrippleManager(CrippleStudManager bottomCrippleStudsManager, DefaultOpeningFrameInfoBase defaultConfig)
        {
            bottomCrippleStudsManager.CountLeft = defaultConfig.BottomCrippleStudCount;
            bottomCrippleStudsManager.CountRight = defaultConfig.BottomCrippleStudCount;
            bottomCrippleStudsManager.BottomCrippleStudSpacing = defaultConfig.BottomCrippleStudSpacing;
            bottomCrippleStudsManager.Rotate180First = defaultConfig.Rotate180BottomCripple;

            bottomCrippleStudsManager.BottomCrippleStudSpacing = defaultConfig.BottomCrippleStudSpacing;
            bottomCrippleStudsManager.StudCount = defaultConfig.BottomCrippleStudCount;
            bottomCrippleStudsManager.DistributeBySpacing = defaultConfig.BottomCrippleDistributeBySpacing;
            bottomCrippleStudsManager.Rotate180First = defaultConfig.Rotate180BottomCripple;
            bottomCrippleStudsManager.UseTrimmerFamilyForTopCripples = defaultConfig.UseTrimmerFamilyForBottomCripples;
    }

        /// <summary>
        /// Writes the same top-cripple fields as the private DefaultOpeningFrameInfoBase overload,
        /// except UseTrimmerFamilyForTopCripples, which keeps its current value.
        /// </summary>
        public static void ApplyDefaultToTopCrippleManager(CrippleStudManager topCrippleStudsManager, JoinedCrippleSettings crippleSettings)
        {
            topCrippleStudsManager.CountLeft = crippleSettings.StudCount;
            topCrippleStudsManager.CountRight = crippleSettings.StudCount;
            topCrippleStudsManager.StudCount = crippleSettings.StudCount;
            topCrippleStudsManager.TopCrippleStudSpacing = crippleSettings.Spacing;
            topCrippleStudsManager.Rotate180First = crippleSettings.Rotate180;
            topCrippleStudsManager.TopCrippleDiagonalOffset = crippleSettings.DiagonalOffset;
            topCrippleStudsManager.DiagonalPlacingCripple = crippleSettings.DiagonalPlacing;
            topCrippleStudsManager.DistributeBySpacing = crippleSettings.DistributeBySpacing;
            topCrippleStudsManager.CriplePanelType = crippleSettings.PanelType;
            topCrippleStudsManager.SpacingType = crippleSettings.SpacingType;
        }

        /// <summary>
        /// Called only from ApplyDeault; both side counts and StudCount all take
        /// TopCrippleStudCount.
        /// </summary>
        static void ApplyDefaultToTopCrippleManager(CrippleStudManager topCrippleStudsManager, DefaultOpeningFrameInfoBase defaultConfig)
        {
            topCrippleStudsManager.CountLeft = defaultConfig.TopCrippleStudCount;
            topCrippleStudsManager.CountRight = defaultConfig.TopCrippleStudCount;
            topCrippleStudsManager.TopCrippleStudSpacing = defaultConfig.TopCrippleStudSpacing;
            topCrippleStudsManager.Rotate180First = defaultConfig.Rotate180TopCripple;
            topCrippleStudsManager.TopCrippleDiagonalOffset = defaultConfig.TopCrippleDiagonalOffset;
            topCrippleStudsManager.DiagonalPlacingCripple = defaultConfig.DiagonalPlacingTopCripple;
            topCrippleStudsManager.DistributeBySpacing = defaultConfig.TopCrippleDistributeBySpacing;
            topCrippleStudsManager.CriplePanelType = defaultConfig.TopCriplePanelType;
            topCrippleStudsManager.SpacingType = defaultConfig.CripleSpacingType;

            topCrippleStudsManager.StudCount = defaultConfig.TopCrippleStudCount;
            topCrippleStudsManager.UseTrimmerFamilyForTopCripples = defaultConfig.UseTrimmerFamilyForTopCripples;
        }

        /// <summary>
        /// Cripple settings survive because only the header, top support header and sill types and
        /// the king count are changed before the reapply. If OpeningSettings is null, the first
        /// assignment throws, the exception is caught, and nothing changes.
        /// </summary>
        public static void ClearOpeningElementsExceptCripples(FrameOpening fOpening, Document doc, TotalFrame frame)
        {
            try
            {
                fOpening.OpeningSettings.HeaderType = OpeningHeaderType.L0Y0X0Y1Z;
                fOpening.OpeningSettings.TopSupportHeaderType = OpeningHeaderType.L0Y0X0Y1Z;
                fOpening.OpeningSettings.SillType = OpeningSillType.S0Y0X;
                // With a count of 0, ApplyDefaultToKingManager sets CountLeft and CountRight to 0
                // during the reapply below.
                fOpening.OpeningSettings.KingStudCount = 0;
                ApplyDeault(fOpening, fOpening.OpeningSettings, doc, frame);
            }
            catch
            {
            }
        }
    }
}
