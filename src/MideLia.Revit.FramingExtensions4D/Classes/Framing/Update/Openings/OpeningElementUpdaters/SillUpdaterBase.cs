/*
 * Creates, reuses or removes one sill beam of an opening segment, with the overlay manager
 * deciding whether the sill may exist at all. CreateUpdateSillBeam takes the beam slot at
 * totalCounter in the segment's FramingBeams list. It moves the existing beam onto the insert
 * curve, or creates a new one and stores it in that slot. It then applies common, lengthen,
 * rotation, slope and flange settings. Non-joined sills are registered with the shared overlay
 * manager. OnSillAdded passes the finished sill on to the header logic, tagged as a SillStud.
 */
using MideLia.ElementUtils;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using System;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Versions;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters
{
    public class SillUpdaterBase
    {
        /// <summary>
        /// Supplies the document, host, level, frame settings and beam-creation data for every
        /// call; it is set once in the constructor.
        /// </summary>
        protected WallFramingManager _wallFramingManager;

        public SillUpdaterBase(WallFramingManager wallFramingManager)
        {
            _wallFramingManager = wallFramingManager;
        }

        /// <summary>
        /// Returns the placed beam, or null when the overlay manager refuses the sill. totalCounter
        /// must be a valid index into the segment's FramingBeams list, because that slot is both
        /// read and overwritten.
        /// </summary>
        public FamilyInstance CreateUpdateSillBeam(FrameOpeningSegment sillSegment, int totalCounter, Line insertCurve,
           FamilySymbolAndDimensionData currentType, XYZ resultingFacingOrientationAnySide, HorOpeningElementConnectionData leftConnectionData,
           HorOpeningElementConnectionData rightConnectionData, bool rotate180,string openingUid, bool isJoinedSill, bool isRotate90, string tag, XYZ rotatedSillFacingOrientation, ExtendEndsData settings)
        {

            FamilyInstance beam = null;

            // The cast yields null when the slot holds no element or the element is not a
            // FamilyInstance; null sends the code down the create branch below.
            beam = sillSegment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter].GetBeam(_wallFramingManager.FrameHost.Document) as FamilyInstance;

            // This check runs before any geometry change; if it fails, the else branch deletes any
            // beam already in the slot.
            if (OpeningUpdater.OverlayManagerSingelton.CanAddSillHeader(insertCurve, currentType.Symbol, resultingFacingOrientationAnySide, false))
            {
                // A null DissallowJoins setting counts as false, so joins stay allowed.
                bool disallowJoins = _wallFramingManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins ?? false;

                // A locked beam is neither moved nor replaced, but the parameter block below still
                // updates it, because that block only needs a non-null beam.
                if (!BeamCreator.IsBeamLocked(beam))
                {
                    if (beam != null)
                    {
                        UtilsWallPlus.AssignLocationCurve(beam, insertCurve, currentType.Symbol, sillSegment.ProfileCurve.FramingBeamsMngr, disallowJoins);
                    }
                    else
                    {
                        beam = BeamCreator.CreateBeam(_wallFramingManager.Frame.GetCreateBeamData(),
                          _wallFramingManager.FrameHost.UniqueId, _wallFramingManager.FrameHost.Document,
                           currentType.Symbol, _wallFramingManager.FrameHostLevel, insertCurve, disallowJoins, false, openingUid);

                        // The new element replaces the slot entry so that the next update finds
                        // and reuses it at the same index.
                        sillSegment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter] =
                            new FramingBeam(beam);
                    }
                   
                    
                }

                if (beam != null)
                {
                    sillSegment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter].Tag = tag;
                    sillSegment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter].SetBHFromElement(currentType.Symbol);

                    BeamCreator.SetCenterAndOtherCommonParameters(beam, _wallFramingManager.Frame.GetCreateBeamData(), false, null);
                    BeamCreator.DisallowJoins(beam);
                    // The lengthen values come from the left and right connection data, so the
                    // left value goes to the start of the beam and the right value to its end.
                    BeamCreator.SetLengthenParameters(beam, leftConnectionData.Lengthen, rightConnectionData.Lengthen);

                    // isRotate90 picks between a facing-based 90-degree rotation and the plain
                    // 180-degree parameter rotation.
                    if(isRotate90)
                    {
                        RotateRotatedSill( rotate180, rotatedSillFacingOrientation, beam, true);
                    }
                    else
                    {
                        // The steel tool inverts the requested flip: for example, rotate180 =
                        // false is passed on as true.
                        if(GLOBAL_STATE.IsSteelTool())
                        {
                            rotate180 = !rotate180;
                        }

                        DataClasses.DefaultConfig.CommonTypeInfoBase.RotateBeamByParameter(_wallFramingManager.Frame.GetCreateBeamData(), beam, rotate180);
                    }

                    HeaderUpdaterBase.SetSlopesForHeaderSill(beam, _wallFramingManager.Frame.CommonWallFrameInfo.FrameV);

                    // Joined sills skip both the flanges and the overlay registration. Only
                    // standalone sills are recorded for the CanAddSillHeader check above.
                    if (!isJoinedSill)
                    {
                        BeamCreator.SetStartFlange(beam, leftConnectionData.Flange);
                        BeamCreator.SetEndFlange(beam, rightConnectionData.Flange);

                        OpeningUpdater.OverlayManagerSingelton.AddSillHeader(beam, StudType.SillStud, openingUid);
                    }

                    OnSillAdded(beam, true, leftConnectionData, rightConnectionData, settings);
                }
            }
            else
            {
                if (beam != null)
                {
                    // The slot entry is not cleared here; only the element is deleted and the
                    // local reference dropped.
                    DocumentUtils.DeleteElement(beam);
                    beam = null;
                }
            }


            return beam;
        }

        /// <summary>
        /// This is a static pass-through, so other updaters can run the sill post-processing
        /// without an instance. It always passes StudType.SillStud.
        /// </summary>
        public static void OnSillAdded(Element beam, bool isSimpleOneSegmentHeaderSill, HorOpeningElementConnectionData leftConnectionData, HorOpeningElementConnectionData rightConnectionData, ExtendEndsData settings)
        {
            HeaderUpdaterBase.OnHeaderAdded(beam, isSimpleOneSegmentHeaderSill, StudType.SillStud, leftConnectionData, rightConnectionData, settings);
        }

        /// <summary>
        /// The facing branch compares the beam's facing with the negated, normalized pushToSideVec.
        /// It flips the beam when facing does not match that direction and rotate180 is false, or
        /// when it does match and rotate180 is true. The only call in this class passes
        /// isCustomSill = true, so from CreateUpdateSillBeam the parameter rotation in the else
        /// branch runs.
        /// </summary>
        private void RotateRotatedSill(bool rotate180, XYZ pushToSideVec, FamilyInstance beam, bool isCustomSill)
        {
            if (TotalFrameUtils.RotateFacingAwayFromJoin(_wallFramingManager.Frame) && !isCustomSill)
            {
                if (!rotate180)
                {
                    if (!VectorUtils.IsVectorsEqual(VectorUtils.GetFacingOrientation(beam), pushToSideVec.Normalize().Negate()))
                    {

                        BeamCreator.FlipRotationForBeamByParameter(beam, _wallFramingManager.Frame.GetCreateBeamData());

                        return;
                    }
                }
                else
                {
                    if (VectorUtils.IsVectorsEqual(VectorUtils.GetFacingOrientation(beam), pushToSideVec.Normalize().Negate()))
                    {
                        BeamCreator.FlipRotationForBeamByParameter(beam,  _wallFramingManager.Frame.GetCreateBeamData());
                        return;
                    }
                }
            }
            else
            {
                // isCustomSill is forwarded, so the parameter rotation can tell custom sills
                // apart.
                DataClasses.DefaultConfig.CommonTypeInfoBase.RotateBeamByParameterToRotate90Possition(_wallFramingManager.Frame.GetCreateBeamData(), beam, rotate180, isCustomSill);
            }
        }
    }

}
