/*
 * Creates, moves or deletes the king studs on both sides of a wall opening. CreateUpdateKingStuds
 * chooses, for each side that has king segments, its segment, a push direction away from the
 * opening and a side offset, then hands them to CreateUpdateKingStudsBySide. That method sizes the
 * segment's beam slots to the king connection, turns the connection into positioned items, and for
 * each item measures the wall profile vertically between the plates. It then fills the slot with
 * the same index: it moves the stud, creates one, or deletes it when it would be too short. Items
 * and slots share one counter, so their order must match.
 */
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Intersect;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters.PostUpdate;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters
{
   public partial class KingUpdater
   {
      /// <summary>
      /// Held only to supply the host's UniqueId when a new stud is created; the document comes
      /// from the same host.
      /// </summary>
      private readonly FramingHost _frameHost;
      private readonly Document _doc;
      private readonly Level _frameHostLevel;
      /// <summary>
      /// Supplies the profile's bottom and top points on the vertical line through each stud
      /// position.
      /// </summary>
      private readonly IProfileIntersectionProvider _intersectManager;
      private readonly WallFramingManager _frameManager;
      private readonly string _openingUid;
      /// <summary>
      /// May be null; deletions are then not reported.
      /// </summary>
      private readonly IDeletedVerticalOpeningElementsManager _deletedElementManager;
      private readonly TotalFrame _frame;

      /// <summary>
      /// Uses only the opening's UID from fOpening, so the object does not hold the opening itself.
      /// </summary>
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
         // Any failure on either side is swallowed; a failure on the left side does not stop the
         // right one.
         try
            {
                KingStudManager kStudMngr = fOpening?.KingStudsManager;

                if (kStudMngr != null)
                {
                    // A side with no segments is left untouched, and the other side is framed on
                    // its own.
                    if (kStudMngr.LeftStuds?.Segments != null && kStudMngr.LeftStuds.Segments.Count > 0)
                    {
                        try
                        {
                            VerticalFrameSegment leftSegment = kStudMngr.GetLeftSegment();
                            // Left kings move against the start-to-end direction, which is away
                            // from the opening on that side.
                            XYZ pushLeft = _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ().Negate();
                            CreateUpdateKingStudsBySide(fOpening.OpeningSettings.CustomKingType.CustomKingTypeLeft, leftSegment, pushLeft, fOpening.GetSideOffsetForKingLeft(), FrameSide.Left);
                        }
                        catch
                        {
                        }
                    }

                    if (kStudMngr.RightStuds?.Segments != null && kStudMngr.RightStuds.Segments.Count > 0)
                    {
                        VerticalFrameSegment rightSegment = kStudMngr.GetRightSegment();
                        // The right side mirrors the left, using the negated end-to-start
                        // direction.
                        XYZ pushRight = _frame.CommonWallFrameInfo.EndToStartDirection.GetXYZ().Negate();
                        CreateUpdateKingStudsBySide(fOpening.OpeningSettings.CustomKingType.CustomKingTypeRight, rightSegment, pushRight, fOpening.GetSideOffsetForKingRight(), FrameSide.Right);
                    }
                }
            }
            catch
            {
            }
        }
         /// <summary>
      /// Frames the kings of one side: one stud per item of the king connection, standing offset
      /// away from the opening along pushVector, from the bottom plates up to the top plates. A
      /// king that would be shorter than the minimal stud length is deleted, and the deletion is
      /// reported so the horizontal elements joined to it can be freed.
      /// </summary>
      public void CreateUpdateKingStudsBySide(CustomConnectionBase kingConnection, VerticalFrameSegment segment, XYZ pushVector, double offset, FrameSide side)
      {
         if (segment?.ProfileCurve == null || kingConnection == null)
         {
            // Nothing is changed when there is no profile curve or no connection, so existing
            // studs stay as they are.
            return;
         }

         // Matches the segment's slot list to the definition's total beam count; the loop below
         // reads slots by the item counter.
         UtilsWallPlus.RemoveAddSegmentFramingBeams(segment, kingConnection.Definition.GetTotalBeamCount(), _doc);
         XYZ up = _frame.CommonWallFrameInfo.FrameV.BottomToTop;
         // The base point is the segment start moved offset units along pushVector. For example,
         // an offset of 0.5 moves it half a unit away from the opening.
         XYZ basePoint = segment.ProfileCurve.GetStartPoint().Add(pushVector * offset);
         double topPlates = PlateFrameExtensionUtils.GetTop_Plate_h(_frame);
         double bottomPlates = _frame.GetBottom_Plate_h();
         // An unset setting counts as false, so joins stay allowed.
         bool disallowJoins = _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins ?? false;

         // Each item carries a symbol and translations from the base point, one along the push
         // axis and one toward the wall normal, for multi-stud kings.
         var items = new CustomJoinAnalyzer(kingConnection, _frameManager).AnalyzeEnd(basePoint, pushVector, _frame.CommonWallFrameInfo.FrameV.Normal);
         int counter = 0;
         foreach (var item in items)
         {
            var framingBeam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[counter];
            var beam = framingBeam.GetBeam(_doc) as FamilyInstance;
            if (!BeamCreator.IsBeamLocked(beam))
            {
               XYZ point = basePoint.Add(item.TranslationFromZeroXAxis);
               // When the intersection fails, both points stay null, so no line is built and any
               // existing stud is deleted below.
               _intersectManager.ProvideIntersection(_doc, point, up, out XYZ profileBottom, out XYZ profileTop);
               Line insertLine = null;
               if (profileBottom != null && profileTop != null)
               {
                  // With up along Z, a bottom at 0, plates of 0.125 below and 0.25 above, and a
                  // top at 8, the stud runs from 0.125 to 7.75. That is a length of 7.625, which
                  // is then checked against the minimum.
                  XYZ start = profileBottom.Add(up * bottomPlates).Add(item.TranslationFromXAxisToYAxis);
                  XYZ end = profileTop.Subtract(up * topPlates).Add(item.TranslationFromXAxisToYAxis);
                  // The comparison is strict, so a stud exactly at the minimal length is also
                  // deleted.
                  if ((end - start).DotProduct(up) > _frame.CommonWallFrameInfo.ToolsSettings.GetMinimalDistanceWithDeleteSetting(StudType.KingStud))
                  {
                     insertLine = LineUtils.NewLineBound(start, end);
                  }
               }

               if (insertLine == null)
               {
                  if (beam != null)
                  {
                     // Logged before removal, while the beam's UniqueId is still available.
                     _deletedElementManager?.Add(new DeletedVerticalOpeningElementInfo(beam.UniqueId, StudType.KingStud, side, _openingUid));
                     framingBeam.RemoveAll(_doc);
                  }
               }
               else
               {
                  if (beam != null)
                  {
                     // Keeps the existing element and only moves it to the new line and symbol.
                     UtilsWallPlus.AssignLocationCurve(beam, insertLine, item.Symbol.Symbol, segment.ProfileCurve.FramingBeamsMngr, disallowJoins);
                  }
                  else
                  {
                     beam = BeamCreator.CreateBeam(_frame.GetCreateBeamData(), _frameHost.UniqueId, _doc, item.Symbol.Symbol,
                        _frameHostLevel, insertLine, disallowJoins, false, _openingUid);
                     // Stores the created beam in the same slot so the next update moves it
                     // instead of creating another.
                     segment.ProfileCurve.FramingBeamsMngr.FramingBeams[counter] = new FramingBeam(beam, framingBeam);
                  }

                  if (beam != null)
                  {
                     BeamCreator.SetCenterAndOtherCommonParameters(beam, _frame.GetCreateBeamData(), false);
                     // Rotation depends on the frame side and on the item's own 180-degree flag.
                     CommonTypeInfoBase.RotateByRightSideRotateType(_frame, beam, side, item.Item.JoinItemDefinition.Rotate180);
                     CustomJoinUpdaterUtils.SetRowParameter(beam, item);
                     BeamCreator.SetRotatedParametersSpecialCase180(beam, item);
                     // The side parameter is written only when the tool settings ask for it.
                     if (_frame.CommonWallFrameInfo.ToolsSettings.WriteLeftRightToRightSideRotateType)
                     {
                        VerticalFrameSegment.SetSideParameterToBeam(beam, side);
                     }
                  }
               }
            }

            // Increments for locked or deleted slots too, keeping every following item aligned
            // with its own slot.
            counter++;
         }

         // Called once after all slots hold their final beams.
         segment.ProfileCurve.RefreshB(_doc);
         CustomJoinUpdaterUtils.SetBuildInPlaceParameter(segment, _doc, kingConnection);
      }
   }
}
