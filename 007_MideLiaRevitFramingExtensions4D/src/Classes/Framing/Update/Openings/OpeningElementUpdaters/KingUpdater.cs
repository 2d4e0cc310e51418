using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Intersect;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters.PostUpdate;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters
{
   public partial class KingUpdater
   {
      private readonly FramingHost _frameHost;
      private readonly Document _doc;
      private readonly Level _frameHostLevel;
      private readonly IProfileIntersectionProvider _intersectManager;
      private readonly WallFramingManager _frameManager;
      private readonly string _openingUid;
      private readonly IDeletedVerticalOpeningElementsManager _deletedElementManager;
      private readonly TotalFrame _frame;

      public KingUpdater(FramingHost frameHost,
                         TotalFrame frame,
                         FrameOpening fOpening,
                         Level frameHostLevel,
                         IProfileIntersectionProvider intersectManager,
                         WallFramingManager frameManager,
                         IDeletedVerticalOpeningElementsManager deletedElementManager)
          : this(frameHost, frame, fOpening.OpeningInfo.OpeningUID, frameHostLevel, intersectManager, frameManager, deletedElementManager)
      {
      }
      
      public KingUpdater(FramingHost frameHost,
                         TotalFrame frame,
                         string openingUid,
                         Level frameHostLevel,
                         IProfileIntersectionProvider intersectManager,
                         WallFramingManager frameManager, 
                         IDeletedVerticalOpeningElementsManager deletedElementManager)
      {
         _frameHost = frameHost;
         _doc = frameHost.Document;
         _frame = frame;
         _frameHostLevel = frameHostLevel;
         _intersectManager = intersectManager;
         _frameManager = frameManager;
         _openingUid = openingUid;
         _deletedElementManager = deletedElementManager;
      }

      /// <summary>
      /// Frames each side that has king stud segments; the left studs are pushed against the wall's
      /// start-to-end direction, the right ones against end-to-start, so both point away from the
      /// opening.
      /// </summary>
      public void CreateUpdateKingStuds(FrameOpening fOpening)
      {
         // Any failure on either side is swallowed, and the right side is skipped if the left one
         // throws.
         try
            {
                KingStudManager kStudMngr = fOpening?.KingStudsManager;

                if (kStudMngr != null)
                {
                    // A side with no segments is left untouched, and the other side is framed on
                    // its own.
                    if (kStudMngr.LeftStuds?.Segments != null && kStudMngr.LeftStuds.Segments.Count > 0)
                    {
                        VerticalFrameSegment leftSegment = kStudMngr.GetLeftSegment();
                        XYZ pushLeft = _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ().Negate();
                        CreateUpdateKingStudsBySide(fOpening.OpeningSettings.CustomKingType.CustomKingTypeLeft, leftSegment, pushLeft, fOpening.GetSideOffsetForKingLeft(), FrameSide.Left);
                    }

                    if (kStudMngr.RightStuds?.Segments != null && kStudMngr.RightStuds.Segments.Count > 0)
                    {
                        VerticalFrameSegment rightSegment = kStudMngr.GetRightSegment();
                        XYZ pushRight = _frame.CommonWallFrameInfo.EndToStartDirection.GetXYZ().Negate();
                        CreateUpdateKingStudsBySide(fOpening.OpeningSettings.CustomKingType.CustomKingTypeRight, rightSegment, pushRight, fOpening.GetSideOffsetForKingRight(), FrameSide.Right);
                    }
                }
            }
            catch
            {
            }
        }
   }
}
