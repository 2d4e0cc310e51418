/*
 * Static helpers that write Revit parameters onto a nogging beam from the data of its frame
 * segment. They cover start and end slopes, build-in-place flags chosen by row position in an
 * array, side and rotation flags, FM start/end flags, hashtag-prefixed construction parameters
 * copied from a stud symbol, brace insert sides and external/internal flags. Each helper writes
 * straight to the beam it is given and keeps no state between calls, so callers choose which ones
 * to apply and in what order.
 */
using MideLia.CompoundStructureExtensions.Enums;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Services.Search;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Classes.Utils.Parameters;
using MideLia.Revit.FramingExtensions4D.Classes.Utils.Setup;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using MideLia.ElementUtils;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Revit.FramingExtensions4D.Todo.Classes.Analyze.Structural.OpeningsInWall.FramingWallOpenning;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging
{
    public static class NoggingUpdaterUtils
    {
        /// <summary>
        /// Writes nothing unless copySlope is set and both beam and segment are non-null; the start
        /// and end halves run independently through their flags. Any exception is swallowed, so
        /// parameters written before a failure remain and the rest are skipped.
        /// </summary>
        public static void CopyParametersFromJoinedElements(TotalFrame frame, FamilyInstance beam, HorizontalFrameSegment segment, FrameDatumPlane datumPlane, StudType studType, bool copySlope, bool copyStartParameters = true, bool copyEndParameters = true)
        {
            try
            {
                if (beam != null && segment != null)
                {
                    if (copySlope)
                    {
                        if (copyStartParameters)
                        {
                            segment.Angles?.SetStartAngle(beam, frame);

                            BeamCreator.SetStartRimSlope(beam, segment.StartRimAngleWithGround);
                            beam.SetParameterValue("#Slope_T_Angle_Start", segment.StartTAngle);

                            // A vertical nogging with an element joined at its start takes its
                            // bottom slope from that element on the datum plane; every other case
                            // uses the segment's own start angle.
                            if (studType.IsVerticalNogging() && segment.JoinsToOnStart != null)
                            {
                                BeamCreator.SetBottomSlopeFromElementOnBottom(beam, segment.JoinsToOnStart, frame, datumPlane);
                            }
                            else
                            {
                                BeamCreator.SetBottomSlope(beam, segment.Angles.StartAngle);
                            }
                        }

                        if (copyEndParameters)
                        {
                            segment.Angles?.SetEndAngle(beam, frame);

                            BeamCreator.SetEndRimSlope(beam, segment.EndRimAngleWithGround);
                            beam.SetParameterValue("#Slope_T_Angle_End", segment.EndTAngle);

                            // Same choice at the end: a vertical nogging with an element joined at
                            // its end takes its top slope from that element, otherwise the
                            // segment's end angle is used.
                            if (studType.IsVerticalNogging() && segment.JoinsToOnEnd != null)
                            {
                                BeamCreator.SetTopSlopeFromElementOnTop(beam, segment.JoinsToOnEnd, frame, datumPlane);
                            }
                            else
                            {
                                BeamCreator.SetTopSlope(beam, segment.Angles.EndAngle);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Copies only the parameters that the beam itself lists through GetParametersToCopy,
        /// taking the values from joinsTo; a null joinsTo or an empty list means nothing is
        /// written.
        /// </summary>
        public static void CopyParameterFromJoinedElement(FamilyInstance beam, FamilyInstance joinsTo)
        {
            if (joinsTo != null)
            {
                var parametersToCopy = beam.GetParametersToCopy();

                if (parametersToCopy.Any())
                {
                    joinsTo.CopyParameterValues(beam, parametersToCopy);
                }
            }
        }

        /// <summary>
        /// Flags a nogging as build-in-place, and linked to the connected wall, when its row lies
        /// within the configured count of rows at either end of the array. Each flag also requires
        /// the matching setting of the join item definition. Errors are swallowed and leave the
        /// beam unchanged.
        /// </summary>
        public static void SetBuildInPlace(CustomJoinItemAnalyzed item, FamilyInstance beam, HorizontalFrameSegment segment, ArrayNoggings currentArray, int currentArrayMaxPlacedRowNumber)
        {

            try
            {
                var linkToConnectedWall = item.Item.JoinItemDefinition.BuildInPlaceSettings.LinkToConnectedWall;
                var buildInPlace = item.Item.JoinItemDefinition.BuildInPlaceSettings.BuildInPlace;

                // Example from the bottom: with 2 rows from bottom, 1 row from top and a highest
                // placed row of 6, bottom=2 and top=5, so rows numbered up to 2, or above 5, get
                // the flags.
                if (ArrayFromTopBottomUtils.IsFromBottom(currentArray.ArrayDirection))
                {
                    int bottom = currentArray.BuildInPlaceSettings.NumberOfRowsFromBottom;
                    int top = currentArrayMaxPlacedRowNumber - currentArray.BuildInPlaceSettings.NumberOfRowsFromTop;

                    BeamCreator.SetBuildInPlace(beam, buildInPlace && (segment.RowNumber <= bottom || segment.RowNumber > top));

                    BeamCreator.SetLinkToConnectedWall(beam, linkToConnectedWall && (segment.RowNumber <= bottom || segment.RowNumber > top));
                }

                // Mirrors the from-bottom case with the counts swapped. When the direction passes
                // neither test nothing is written, and when it passes both, the from-top values
                // are written last and win.
                if (ArrayFromTopBottomUtils.IsFromTop(currentArray.ArrayDirection))
                {
                    int top = currentArray.BuildInPlaceSettings.NumberOfRowsFromTop;
                    int bottom = currentArrayMaxPlacedRowNumber - currentArray.BuildInPlaceSettings.NumberOfRowsFromBottom;

                    BeamCreator.SetBuildInPlace(beam, buildInPlace && (segment.RowNumber <= top || segment.RowNumber > bottom));

                    BeamCreator.SetLinkToConnectedWall(beam, linkToConnectedWall && (segment.RowNumber <= top || segment.RowNumber > bottom));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Side flags are written only when the segment carries those settings. A right-side rotate
        /// type setting makes the beam rotate for each side flag that is true, and FM start/end
        /// fall back to a profile search when the segment has no explicit value. The generic
        /// segment parameters are written last.
        /// </summary>
        public static void SetAdditionalParameters(TotalFrame frame, HorizontalFrameSegment segment, FamilyInstance beam, bool rotate180)
        {
            bool leftSide;
            if (segment.GetSetting<bool>(GLOBAL_PARAMETERS.LEFT_SIDE, out leftSide))
            {
                beam.SetParameterValue(GLOBAL_PARAMETERS.LEFT_SIDE, leftSide);
            }

            bool rightSide;
            if (segment.GetSetting<bool>(GLOBAL_PARAMETERS.RIGHT_SIDE, out rightSide))
            {
                beam.SetParameterValue(GLOBAL_PARAMETERS.RIGHT_SIDE, rightSide);
            }

            bool rightSideRotateType;
            if (segment.GetSetting<bool>("RIGHT_SIDE_ROTATE_TYPE", out rightSideRotateType))
            {
                if (rightSideRotateType)
                {
                    // The document is regenerated before rotating, so the rotation works on the
                    // beam as updated by the parameter writes above.
                    beam.Document.RegenerateDocument();

                    if (rightSide)
                    {
                        CommonTypeInfoBase.RotateByRightSideRotateType(frame, beam, FrameSide.Right, rotate180);
                    }

                    if (leftSide)
                    {
                        CommonTypeInfoBase.RotateByRightSideRotateType(frame, beam, FrameSide.Left, rotate180);
                    }
                }

                // RIGHT_SIDE is written again after any rotation, so its last write comes after
                // the rotation code.
                beam.SetParameterValue(GLOBAL_PARAMETERS.RIGHT_SIDE, rightSide);
            }

            // An explicit FM_START setting wins; otherwise the flag is true when the element
            // joined at the start is a real beam of the bottom or top profile, and with neither,
            // FM start is not written.
            var fmStart = false;
            if (segment.GetSetting<bool>(GLOBAL_PARAMETERS.FM_START, out fmStart))
            {
                BeamCreator.SetFmStart(beam, fmStart, frame, false);
            }
            else if (segment.JoinsToOnStart != null)
            {
                BeamCreator.SetFmStart(beam, frame.SearchBottomProfileSegmentForRealBeam(segment.JoinsToOnStart.UniqueId) != null
                                                || frame.SearchTopProfileSegmentForRealBeam(segment.JoinsToOnStart.UniqueId) != null
                                                , frame, false);
            }

            // Same rule for the end: an explicit FM_END setting or, failing that, whether the
            // element joined at the end is a real beam of the top or bottom profile.
            var fmEnd = false;
            if (segment.GetSetting<bool>(GLOBAL_PARAMETERS.FM_END, out fmEnd))
            {
                BeamCreator.SetFmEnd(beam, fmEnd, frame, false);
            }
            else if (segment.JoinsToOnEnd != null)
            {
                BeamCreator.SetFmEnd(beam, frame.SearchTopProfileSegmentForRealBeam(segment.JoinsToOnEnd.UniqueId) != null
                    || frame.SearchBottomProfileSegmentForRealBeam(segment.JoinsToOnEnd.UniqueId) != null, frame, false);
            }

            BeamCreator.SetAdditionalParameters(segment, beam);
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, this is true for any horizontal siding
        /// configuration, or for vertical siding only when the stud type is a horizontal nogging.
        /// </summary>
        public static bool IsHorizontalSiding(ConfigurationType ct, StudType studType)
        {
            return ct.IsHorizontalSidingConfiguration() ||
                   ct.IsVerticalSiding() && studType.IsHorizontalNogging();
        }

        /// <summary>
        /// When no list is given, it is built from the beam's hashtag construction parameters. The
        /// list is returned, so a caller can pass it in again for the next beam and skip the
        /// lookup. Values are written through SetCachedParameterValue, not through the plain
        /// setter.
        /// </summary>
        public static List<Tuple<string, string>> CopyParameters(FamilySymbol verticalSymbol,
            List<Tuple<string, string>> parametersToCopyFromVertical, Element beam)
        {

            if (parametersToCopyFromVertical == null)
            {
                parametersToCopyFromVertical = GetConstructionGroupParameterWithHashtag(beam);
            }

            Action<Element, string, object> setParameterValue = (element, parameterName, value) =>
            {
                element.SetCachedParameterValue(parameterName, value);
            };

            verticalSymbol.CopyParameterValues(beam, parametersToCopyFromVertical, setParameterValue);

            return parametersToCopyFromVertical;
        }

        /// <summary>
        /// Pairs each construction-group parameter whose name starts with "#" with the same name
        /// with every "#" removed, for example "#Grade" with "Grade"; a beam with no such parameter
        /// gives an empty list, not null.
        /// </summary>
        public static List<Tuple<string, string>> GetConstructionGroupParameterWithHashtag(Element beam)
        {
            var parametersToCopyFromVertical = new List<Tuple<string, string>>();

            var parameterNames = beam.GetParameterNamesInGroup(BuiltInParameterGroup.PG_CONSTRUCTION);

            var hashtagParams = parameterNames.FindAll(x => x.StartsWith("#"));

            if (hashtagParams.Count > 0)
            {
                parametersToCopyFromVertical = new List<Tuple<string, string>>();

                hashtagParams.ForEach(
                    x => { parametersToCopyFromVertical.Add(new Tuple<string, string>(x, x.Replace("#", ""))); });
            }

            return parametersToCopyFromVertical;
        }

        /// <summary>
        /// Siding frames get explicit right/left brace insert flags from the caller. Other frames
        /// get a side from the add position, and their side offset is reset to zero.
        /// </summary>
        public static void SetLeftRightParameters(bool setLeftRightParameters, bool isLeft, bool isRight, FamilyInstance beam, BraceAddPossiton braceAddPossiton)
        {
            if (setLeftRightParameters)
            {
                beam.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, isRight);
                beam.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, isLeft);
            }
            else
            {
                BeamCreator.SetSide(beam, braceAddPossiton);

                beam.SetParameterValue(GLOBAL_PARAMETERS.BRACE_SIDE_OFFSET, 0);
            }
        }

        /// <summary>
        /// Does nothing for a null beam or when the item has no join item definition. Otherwise a
        /// flag is set when either the definition's rotated position or the analyzed item's own
        /// external/internal value calls for it, and both flags are always written together.
        /// </summary>
        public static void SetExternalInternal(Element beam, CustomJoinItemAnalyzed item)
        {


            if (beam != null && item?.Item?.JoinItemDefinition != null)
            {
                var isAnywayExternal = item.Item.JoinItemDefinition.RotatedPosition.IsAnywayExternal()
                                       || item.IsExternalInternal.IsAnywayExternal();

                var isAnywayInternal = item.Item.JoinItemDefinition.RotatedPosition.IsAnywayInternal()
                                       || item.IsExternalInternal.IsAnywayInternal();

                SetIsExternal(beam, isAnywayExternal);
                SetIsInternal(beam, isAnywayInternal);
            }
        }

        public static void SetIsExternal(Element beam, bool isExternal)
        {
            beam.SetParameterValue(GLOBAL_PARAMETERS.External, isExternal);
        }

        public static void SetIsInternal(Element beam, bool isInternal)
        {
            beam.SetParameterValue(GLOBAL_PARAMETERS.Internal, isInternal);
        }
    }

}
