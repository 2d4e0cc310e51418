/*
 * Places and configures horizontal header or sill beams for openings, for derived updaters that
 * share a wall framing manager and a stud type. Both add methods reuse the beam stored at a
 * segment slot or create one into that slot, but only when the overlay manager singleton allows
 * the curve. Otherwise they delete the slot's beam and return null. After placement they set
 * common, rotation, flange, slope and lengthen parameters, register non-joined beams with the
 * overlay manager, and finish in OnHeaderAdded, which writes the role flags and the end
 * extensions.
 */
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using MideLia.ElementUtils;
using System;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using MideLia.Geometry;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters
{
    public class HeaderUpdaterBase
    {
        /// <summary>
        /// The stud type is fixed per updater. It decides which role flag OnHeaderAdded writes and
        /// the type under which beams are registered with the overlay manager.
        /// </summary>
        protected readonly WallFramingManager _frameManager;
        protected readonly StudType _headerStudType;

        protected HeaderUpdaterBase(WallFramingManager frameManager, StudType headerStudType)
        {
            _frameManager = frameManager;
            _headerStudType = headerStudType;
        }

        /// <summary>
        /// Uses frameBottomToTopVector as the orientation passed to the overlay check. All
        /// exceptions are swallowed, so any failure returns null, and a beam may be left partly
        /// configured.
        /// </summary>
        protected FamilyInstance AddNonRotatedHeaderBeam(string openingUid,
                                                         XYZ frameBottomToTopVector,
                                                         FrameOpeningSegment segment,
                                                         int totalCounter,
                                                         Line insertCurve,
                                                         FamilySymbol framingSymbol,
                                                         bool isTopSupportHeader,
                                                         HorOpeningElementConnectionData leftConnectionData,
                                                         HorOpeningElementConnectionData rightConnectionData,
                                                         bool rotate180,
                                                         string tag,
                                                         bool isJoinedOpening,
                                                         ExtendEndsData settings)
        {
            try
            {
                FamilyInstance beam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter].GetBeam(_frameManager.FrameHost.Document) as FamilyInstance;

                // When the overlay manager refuses the curve, the slot's existing beam is deleted
                // instead of moved.
                if (OpeningUpdater.OverlayManagerSingelton.CanAddSillHeader(insertCurve, framingSymbol, frameBottomToTopVector,isTopSupportHeader))
                {
                    bool disallowJoins = _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins == true;

                    // Locked beams keep their current location and are never recreated, but they
                    // still get the parameter updates below.
                    if (!beam.IsBeamLocked())
                    {
                        if (beam != null)
                        {
                            UtilsWallPlus.AssignLocationCurve(beam, insertCurve, framingSymbol, segment.ProfileCurve.FramingBeamsMngr, disallowJoins);
                        }
                        else
                        {
                            beam = BeamCreator.CreateBeam(_frameManager.Frame.GetCreateBeamData(), _frameManager.FrameHost.UniqueId, _frameManager.FrameHost.Document, 
                                                            framingSymbol, _frameManager.FrameHostLevel, insertCurve, disallowJoins, false, openingUid);

                            // The new beam replaces the slot's entry, and the previous entry is
                            // passed into the FramingBeam built for it.
                            segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter] =
                                new DataClasses.FramingBeam(beam, segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter], "");
                        }
                    }

                    if (beam != null)
                    {
                        BeamCreator.SetCenterAndOtherCommonParameters(beam, _frameManager.Frame.GetCreateBeamData(), false);

                        BeamCreator.DisallowJoins(beam);

                        segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter].Tag = tag;

                        segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter].SetBHFromElement(framingSymbol);

                        // Lengthen values come from the left and right connection data, so the two
                        // ends can differ.
                        BeamCreator.SetLengthenParameters(beam, leftConnectionData.Lengthen, rightConnectionData.Lengthen);

                        CommonTypeInfoBase.RotateBeamByParameter(_frameManager.Frame.GetCreateBeamData(), beam, rotate180, false);

                        SetSlopesForHeaderSill(beam, _frameManager.Frame.CommonWallFrameInfo.FrameV);

                        // Joined openings skip the flanges and the overlay registration here.
                        if (!isJoinedOpening)
                        {
                            BeamCreator.SetStartFlange(beam, leftConnectionData.Flange);
                            BeamCreator.SetEndFlange(beam, rightConnectionData.Flange);

                            OpeningUpdater.OverlayManagerSingelton.AddSillHeader(beam, _headerStudType, openingUid);
                        }
                    }

                    // Called outside the null check above, always as a simple one-segment member.
                    OnHeaderAdded(beam, true, _headerStudType, leftConnectionData, rightConnectionData, settings);
                }
                else
                {
                    DocumentUtils.DeleteElement(beam);
                    beam = null;
                }
                
                return beam;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// The rotated variant has no try/catch, so exceptions reach the caller. The overlay check
        /// uses the desired facing orientation instead of a bottom-to-top vector, and the tag is
        /// always "HeaderX1".
        /// </summary>
        protected FamilyInstance AddRotatedHeaderBeam(FrameOpeningSegment segment,
                                                      HorOpeningElementConnectionData leftConnectionData,
                                                      HorOpeningElementConnectionData rightConnectionData,
                                                      int totalCounter,
                                                      string openingUid,
                                                      bool rotate180H,
                                                      bool isJoinedHeader,
                                                      Line          insertCurve,
                                                      FamilySymbol neededSymbol,
                                                      XYZ           desiredFacingOrientationAnySide,
                                                      bool          isTopSupportHeader,
                                                      XYZ pushToSideVec,
                                                      bool isCustomHeader,
                                                      ExtendEndsData settings)
        {
            FamilyInstance beam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter].GetBeam(_frameManager.FrameHost.Document) as FamilyInstance;

            if (OpeningUpdater.OverlayManagerSingelton.CanAddSillHeader(insertCurve, neededSymbol, desiredFacingOrientationAnySide, isTopSupportHeader))
            {
                bool disallowJoins = _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins == true;

                if (!beam.IsBeamLocked())
                {
                    if (beam != null)
                    {
                        UtilsWallPlus.AssignLocationCurve(beam, insertCurve, neededSymbol, segment.ProfileCurve.FramingBeamsMngr, disallowJoins);
                    }
                    else
                    {
                        beam = BeamCreator.CreateBeam(_frameManager.Frame.GetCreateBeamData(), _frameManager.FrameHost.UniqueId, _frameManager.FrameHost.Document, 
                                                      neededSymbol, _frameManager.FrameHostLevel, insertCurve, disallowJoins, false, openingUid);

                        segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter] =
                            new DataClasses.FramingBeam(beam, segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter], "");
                    }
                }

                if (beam != null)
                {
                    BeamCreator.SetCenterAndOtherCommonParameters(beam, _frameManager.Frame.GetCreateBeamData(), false);

                    BeamCreator.DisallowJoins(beam);

                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter].Tag = "HeaderX1";

                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter].SetBHFromElement(neededSymbol);

                    //new Facing
                    if (_frameManager.Frame.RotateFacingAwayFromJoin() && !isCustomHeader)
                    {
                        // When facing away from the join applies to a non-custom header, facing is
                        // steered against pushToSideVec. Without rotate180H it must equal the
                        // reversed push vector, and with it it must differ, and a single parameter
                        // flip corrects it in either case. Otherwise the beam is rotated into its
                        // 90-degree position by parameter.
                        bool rotate180Logic = rotate180H;

                        if (!rotate180Logic)
                        { 
                            if (!VectorUtils.IsVectorsEqual(VectorUtils.GetFacingOrientation(beam), pushToSideVec.Normalize().Negate()))
                            {
                                BeamCreator.FlipRotationForBeamByParameter(beam, _frameManager.Frame.GetCreateBeamData());
                            }
                        }
                        else
                        {
                            if (VectorUtils.IsVectorsEqual(VectorUtils.GetFacingOrientation(beam), pushToSideVec.Normalize().Negate()))
                            {
                                BeamCreator.FlipRotationForBeamByParameter(beam, _frameManager.Frame.GetCreateBeamData());
                            }
                        }
                    }
                    else
                    {
                        CommonTypeInfoBase.RotateBeamByParameterToRotate90Possition(_frameManager.Frame.GetCreateBeamData(), beam, rotate180H, isCustomHeader);
                    }


                    // For rotated beams, flanges and overlay registration are skipped only for
                    // joined headers. Slopes and lengthen values are set in either case.
                    if (!isJoinedHeader)
                    {
                        BeamCreator.SetStartFlange(beam, leftConnectionData.Flange);
                        BeamCreator.SetEndFlange(beam, rightConnectionData.Flange);
                    }

                    SetSlopesForHeaderSill(beam, _frameManager.Frame.CommonWallFrameInfo.FrameV);

                    BeamCreator.SetLengthenParameters(beam, leftConnectionData.Lengthen, rightConnectionData.Lengthen);

                    if (!isJoinedHeader)
                    {
                        OpeningUpdater.OverlayManagerSingelton.AddSillHeader(beam, _headerStudType, openingUid);
                    }

                    OnHeaderAdded(beam, true, _headerStudType, leftConnectionData, rightConnectionData, settings);

                }
            }
            else
            {
                // A refused curve deletes whatever beam the slot held, and the method returns
                // null.
                DocumentUtils.DeleteElement(beam);
                beam = null;
            }

            return beam;
        }

        /// <summary>
        /// Marks a placed beam as a header, sill or top support header from headerType. It sets no
        /// role flag for any other type, but it still sets the plate flag and the end extensions.
        /// </summary>
        public static void OnHeaderAdded(Element beam, 
                                         bool    isSimpleOneSegmentHeaderSill,
                                         StudType headerType,
                                         HorOpeningElementConnectionData leftConnectionData,
                                         HorOpeningElementConnectionData rightConnectionData,
                                         ExtendEndsData settings)
        {
            beam.SetParameterValue(GLOBAL_PARAMETERS.TOP_BOTTOM_PLATE, true);

            if (headerType == StudType.HeaderStud)
            {
                beam.SetParameterValue(GLOBAL_PARAMETERS.IsHeader, true);
            }
            else if (headerType == StudType.SillStud)
            {
                beam.SetParameterValue(GLOBAL_PARAMETERS.IsSill, true);
            }
            else if (headerType == StudType.TopSupportHeaderStud)
            {
                beam.SetParameterValue(GLOBAL_PARAMETERS.IsTopSupportHeader, true);
            }

            // Simple one-segment members cover both sides, so both side flags are set.
            if (isSimpleOneSegmentHeaderSill)
            {
                beam.SetParameterValue(GLOBAL_PARAMETERS.LEFT_SIDE, true);
                beam.SetParameterValue(GLOBAL_PARAMETERS.RIGHT_SIDE, true);
            }
           

            // End extensions are worked out per end from that side's connection data, together
            // with the shared settings and the stud type.
            BeamEndExtendService.SetStartExtended(beam, leftConnectionData, settings ,headerType);
            BeamEndExtendService.SetEndExtended(beam, rightConnectionData, settings, headerType);
        }

        /// <summary>
        /// Writes one slope, computed from the beam and the frame vectors, to the start, end and
        /// roof slope parameters, so both ends always match.
        /// </summary>
        public static void SetSlopesForHeaderSill(FamilyInstance beam, Profile.FrameVectors fv)
        {
            double slopeHeader = BeamCreator.GetSlope(beam, fv, true);
            beam.SetParameterValue(GLOBAL_PARAMETERS.SLOPE_END, slopeHeader);
            beam.SetParameterValue(GLOBAL_PARAMETERS.SLOPE_START, slopeHeader);
            beam.SetParameterValue(GLOBAL_PARAMETERS.ROOF_SLOPE, slopeHeader);
        }

        /// <summary>
        /// True only for updaters built with the top support header stud type.
        /// </summary>
        protected bool IsTopSupportHeader()
        {
            return _headerStudType == StudType.TopSupportHeaderStud;
        }
    }
}
