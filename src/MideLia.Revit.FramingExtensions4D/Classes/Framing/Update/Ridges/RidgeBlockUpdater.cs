/*
 * Creates or updates the framing beams of a ridge from a custom join block. The public
 * CreateUpdate stores the ridge, corner helper and block in fields. For a steel ridge that isn't
 * the highest, it may first edit a copy of the block. It then sizes the ridge's beam list from the
 * block, analyses the block into items, and runs the per-item overload with a running index. For
 * each item the overload builds an insert line and then creates, moves, skips or clears beams. The
 * helpers read the fields that the public CreateUpdate sets, so they depend on that call coming
 * first.
 */
using System.Collections.Generic;
using MideLia.Geometry;
using MideLia.Revit.Extentions.Calculate.Intersections;
using MideLia.Revit.FramingExtensions4D.Classes.Bounding;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Utilities.SerializationUtils;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;

public class RidgeBlockUpdater : RidgeUpdaterBase
{
    private RidgeBlock _ridgeBlock;
    /// <summary>
    /// These fields are read by the per-item overload and by the protected virtual methods, which
    /// derived updaters may override.
    /// </summary>
    protected Ridge _ridge;
    protected CornerRidgeHelper _cornerRidgeInfo;
    public RidgeBlockUpdater(WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes) : base(frameManager, openingBoxes)
    {}

    public void CreateUpdate(Ridge ridge, ProfileNode profileNode, RidgeBlock ridgeBlock, CornerRidgeHelper cornerRidgeInfo)
    {
        try
        {
            _ridge = ridge;
            SetRidgeType(ridge, profileNode);
            _cornerRidgeInfo = cornerRidgeInfo;
            _ridgeBlock = ridgeBlock;
            var block = _ridgeBlock.Block;
            // With the steel tool and AllowOnlyOneHighestRidge, a ridge that isn't the highest
            // uses an edited block. Its higher-side items are dropped, and each lower-side item is
            // also added again as a copy positioned at ExternalSide1.
            if (GLOBAL_STATE.IsSteelTool() && _ridgeBlock.BlockSettings.AllowOnlyOneHighestRidge)
            {
                var isHighestRidge = profileNode.IsHighestRidge;
                if (!isHighestRidge)
                {
                    block = Serializer.CloneObjectByXmlSerialization(block);
                    // The loop runs backwards, so RemoveAt doesn't shift items not yet visited.
                    // For example, items [higher, lower, higher] lose index 2, keep index 1 and
                    // lose index 0, which leaves [lower].
                    for (int i = block.Definition.Items.Count-1; i >= 0; i--)
                    {
                        if (block.Definition.Items[i].JoinItemDefinition.Position.IsRidgeHigherSide())
                            block.Definition.Items.RemoveAt(i);
                    }

                    // Count is read again on each pass, so copies appended during the loop are
                    // also checked. Each copy keeps its source's AllignType.
                    for (var j = 0; j < block.Definition.Items.Count; j++)
                    {
                        if (block.Definition.Items[j].JoinItemDefinition.Position.IsRidgeLowerSide())
                        {
                            var custom = Serializer.CloneObjectByXmlSerialization(block.Definition.Items[j]);
                            custom.JoinItemDefinition.Position = JoinItemPossition.ExternalSide1;
                            custom.JoinItemDefinition.AllignType = block.Definition.Items[j].JoinItemDefinition.AllignType;
                            block.Definition.Items.Add(custom);
                        }
                    }
                }
            }
            
            // This uses the total beam count of the block actually in use, which may be the edited
            // copy.
            UtilsWallPlus.RemoveAddSegmentFramingBeams(ridge.ProfileCurve, block.Definition.GetTotalBeamCount(), _doc);
            var zero = XYZ.Zero;
            double z = 0;
            var index = 0;
            // The analysis runs at the origin with z of 0, toward VectorToLowerSide and with the
            // frame normal for both normal arguments. Each item's own translations are applied
            // later to its insert line.
            var cja = new CustomJoinAnalyzer(block, _currentLayerWidth, _doc);
            var itemsAnalyzed = cja.AnalyzeT(zero, cornerRidgeInfo.VectorToLowerSide, _fv.Normal, _fv.Normal, z);
            // The index counts the analysed items and picks the slot in FramingBeams that each
            // item reuses or fills.
            foreach (var item in itemsAnalyzed)
            {
                CreateUpdate(item, ridge, index, zero, profileNode);
                index++;
            }
            CustomJoinUpdaterUtils.SetBuildInPlaceParameter(ridge, _doc, block);
        }
        catch
        {
        }
    }

    /// <summary>
    /// A top profile node marks the ridge SteepedTopRidge and any other node marks it
    /// SteepedBottomRidge. A null ridge or node leaves RidgeType unchanged.
    /// </summary>
    private void SetRidgeType(Ridge ridge, ProfileNode profileNode)
    {
        if (ridge != null && profileNode != null)
        {
            if (profileNode is TopProfileNode)
                ridge.RidgeType = RidgeType.SteepedTopRidge;
            else
                ridge.RidgeType = RidgeType.SteepedBottomRidge;
        }
    }

    /// <summary>
    /// Builds the item's insert line, then checks the connecting segment. If that segment is cut at
    /// an opening profile end, every beam of the ridge is removed. Otherwise the item may be
    /// skipped by its delete setting, by an opening box or by a locked beam. If none of these
    /// applies, the beam at slot index is moved or created and its parameters are set.
    /// </summary>
    private void CreateUpdate(CustomJoinItemAnalyzed item, VerticalFrameSegment segment, int index, XYZ zero, ProfileNode profileNode)
    {
        try
        {
            var insertLine = GetInsertLineOnVerticalRidgeProfile(item, profileNode, out var neededEndPoint);
            // The shift from the X axis to the Y axis is applied only when the item's translation
            // is nonzero.
            if (insertLine != null && !item.TranslationFromXAxisToYAxis.IsZeroLength())
                insertLine = insertLine.CreateTransformed(Transform.CreateTranslation(item.TranslationFromXAxisToYAxis)) as Line;
            var isCuttedByProfile = IsRidgeOnCutByOpeningProfileEnds(_cornerRidgeInfo.GetConnectingSegment(item.Item.JoinItemDefinition.Position), neededEndPoint);
            // The delete check runs only when the segment isn't cut by the profile. When it
            // returns true, nothing is placed for this item.
            if(!isCuttedByProfile && !DeleteStudService.DeleteStudIfHasDeleteSetting(segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index], _doc, _ridge.ProfileCurve, true))
            {
                if (IsAllowedToPlace(insertLine))
                {
                    var existingBeamInstance = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index].GetBeam(_doc) as FamilyInstance;
                    if (!BeamCreator.IsBeamLocked(existingBeamInstance))
                    {
                        bool? dissallowJoins = _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins;
                        bool isDissallowedJoins = dissallowJoins.HasValue && dissallowJoins.Value;
                        // An existing beam is moved onto the new line. Otherwise a new beam is
                        // created and stored in the same slot, so later updates reuse it.
                        if (existingBeamInstance != null)
                            existingBeamInstance.AssignLocationCurve(insertLine, item.Symbol.Symbol, segment.ProfileCurve.FramingBeamsMngr, isDissallowedJoins);
                        else
                        {
                            existingBeamInstance = BeamCreator.CreateBeam(_frame.GetCreateBeamData(), _frameManager.FrameHost.UniqueId, _doc, item.Symbol.Symbol, _frameLevel, insertLine, isDissallowedJoins);
                            segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index] = new FramingBeam(existingBeamInstance);
                        }
                        UpdateParameters(existingBeamInstance, item, segment, profileNode);
                    }
                }
            }
            else if (isCuttedByProfile)
            {
                // This removes every beam of the ridge, not only the beam belonging to this item.
                _ridge.RemoveAllBeams(_doc);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// This is virtual so derived updaters can change where placement is allowed. By default it
    /// rejects a line that intersects any opening box.
    /// </summary>
    protected virtual bool IsAllowedToPlace(Line insertLine)
    {
        return !insertLine.IsLineIntersectingBoxes(_openingBoxes, true);
    }

    /// <summary>
    /// Gets the stud line from the ridge and its connecting segment and shifts it by the item's X
    /// offset. It then adds any stepped-ridge offset found in the segment's lengthening settings
    /// and finally applies the pushed-to-side fix. Bottom and top nodes follow the same steps with
    /// their own curve and fix helpers.
    /// </summary>
    protected virtual Line GetInsertLineOnVerticalRidgeProfile(CustomJoinItemAnalyzed item, ProfileNode profileNode, out int neededEndPoint)
    {
        Line insertLine;
        Line fixedRidgeLine;
        var connectingSegment = _cornerRidgeInfo.GetConnectingSegment(item.Item.JoinItemDefinition.Position);
        if (profileNode is BottomProfileNode)
        {
            insertLine = GetInsertCurve(_ridge, (BottomProfileNode)profileNode, connectingSegment, _fv.LeftToRight, out neededEndPoint, item.Symbol.Symbol);
            insertLine = insertLine.CreateTransformed(Transform.CreateTranslation(item.TranslationFromZeroXAxis)) as Line;
            
            var offsetFromSegment = 0d;
            var rest = connectingSegment != null ? connectingSegment.LeftLengthen : null;
            // A neededEndPoint of 1 uses the settings from RightLengthen, and any other value uses
            // LeftLengthen.
            if (neededEndPoint == 1)
            {
                rest = connectingSegment?.RightLengthen;
            }

            if (rest != null && rest.Settings?
                    .GetSerializedSetting<double>(MiterToSteppedRidge.SteppedRidgeOffsetFromProfileEndPoint, out offsetFromSegment) == true)
            {
                insertLine =
                    (Line)(insertLine.CreateTransformed(Transform.CreateTranslation(_fv.LeftToRight * offsetFromSegment)) as
                        Line);
            }
            fixedRidgeLine = FixBottomRidgeCurveWhenPushedToSide(insertLine, GetBottomSegmentCurve(connectingSegment), _ridge);
        }
        else
        {
            insertLine = GetInsertCurve(_ridge, profileNode as TopProfileNode, connectingSegment, _fv.LeftToRight, out neededEndPoint,item.Symbol.Symbol);
            insertLine =(Line)insertLine.CreateTransformed(Transform.CreateTranslation(item.TranslationFromZeroXAxis)) as Line;
            var offsetFromSegment = 0d;
            var rest = connectingSegment != null ? connectingSegment.LeftLengthen : null;
            if (neededEndPoint == 1)
            {
                rest = connectingSegment?.RightLengthen;
            }

            // This uses the same end selection and offset rule as the bottom branch.
            if (rest != null && rest.Settings?
                    .GetSerializedSetting<double>(MiterToSteppedRidge.SteppedRidgeOffsetFromProfileEndPoint,
                    out offsetFromSegment) == true)
            {
                insertLine =
                    (Line)(insertLine.CreateTransformed(Transform.CreateTranslation(_fv.LeftToRight * offsetFromSegment)) as
                        Line);
            }
            fixedRidgeLine = FixTopRidgeCurveWhenPushedToSide(insertLine, GetTopSegmentCurve(connectingSegment), _ridge);
        }

        return fixedRidgeLine;
    }

    private void UpdateParameters(FamilyInstance beam, CustomJoinItemAnalyzed item, VerticalFrameSegment segment, ProfileNode profileNode)
    {
        if (beam != null)
        {
            BeamCreator.SetCenterAndOtherCommonParameters(beam, _frame.GetCreateBeamData(), false);
            // Rotation runs before the slope is set, because the 180 flag it returns decides the
            // sign of the slope.
            var added180 = Rotate(beam, item, profileNode);
            CustomJoinUpdaterUtils.SetRowParameter(beam, item);
            BeamCreator.SetRotatedParametersSpecialCase180(beam, item);
            FrameEndsUpdater.SetInsertLeftRight(beam, item.Item);
            SetSlopeAndStartEndData(beam, item, profileNode, added180);
            // Only higher-side items get Left or Right from GetSide. All other items are set to
            // Undefined.
            if (item.Item.JoinItemDefinition.Position.IsRidgeHigherSide())
                VerticalFrameSegment.SetSideParameterToBeam(beam, GetSide());
            else
                VerticalFrameSegment.SetSideParameterToBeam(beam, FrameSide.Undefined);
        }
    }

    /// <summary>
    /// For a top node, the connecting segment goes in the top-segment argument and null in the
    /// bottom one. A bottom node does the reverse.
    /// </summary>
    protected virtual void SetSlopeAndStartEndData(FamilyInstance beam, CustomJoinItemAnalyzed item, ProfileNode profileNode, bool setTopBottomSlopeWithMinusSign)
    {
        var beginTopPointWithCut = true;
        var beginBottomPointWithCut = true;
        if (profileNode is TopProfileNode)
        {
            BeamCreator.SetRoofSlope(beam, _ridge, _frame, ExtendEndsData.GetDefault(), beginTopPointWithCut, true, _cornerRidgeInfo.GetConnectingSegment(item.Item.JoinItemDefinition.Position), null, setTopBottomSlopeWithMinusSign, false, true);
        }
        else
        {
            BeamCreator.SetRoofSlope(beam, _ridge, _frame, ExtendEndsData.GetDefault(), true, beginBottomPointWithCut, null, _cornerRidgeInfo.GetConnectingSegment(item.Item.JoinItemDefinition.Position), setTopBottomSlopeWithMinusSign, false, true);
        }
    }

    /// <summary>
    /// The result is Right when VectorToLowerSide equals the frame's LeftToRight and Left for any
    /// other direction.
    /// </summary>
    private FrameSide GetSide()
    {
        if (!VectorUtils.IsVectorsEqual(_cornerRidgeInfo.VectorToLowerSide, this._frame.CommonWallFrameInfo.FrameV.LeftToRight))
            return FrameSide.Left;
        return FrameSide.Right;
    }

    /// <summary>
    /// Returns whether the beam ended up turned by 180 degrees. Items with Rotate90 rotate about
    /// the frame normal and report false. Steel items may first be turned to face outside the
    /// frame. All other items rotate about LeftToRight and report the definition's Rotate180.
    /// </summary>
    private bool Rotate(FamilyInstance beam, CustomJoinItemAnalyzed item, ProfileNode profileNode)
    {
        var added180 = false;
        if (item.Item.JoinItemDefinition.Rotate90)
        {
            var dir = _fv.Normal.Negate();
            if (GLOBAL_STATE.IsWall())
                UtilsWallPlus.RotateBeamY(_frame.Get180(), null, beam, item.Item.JoinItemDefinition.Rotate180, dir);
            else
                CommonTypeInfoBase.RotateBeamRevit(_frame.GetCreateBeamData(), beam, dir.Negate(), item.Item.JoinItemDefinition.Rotate180, null);
        }
        else if (GLOBAL_STATE.IsSteelTool())
        {
            bool wasRotated = false;
            if (_ridgeBlock.BlockSettings.RotateFacingOfStudToOutsideOfFrame)
            {
                wasRotated = RotateRidge(profileNode, beam);
            }
            added180 = item.Item.JoinItemDefinition.Rotate180;
            if(!wasRotated)
                CommonTypeInfoBase.RotateBeamRevit(_frame.GetCreateBeamData(), beam, _fv.LeftToRight, item.Item.JoinItemDefinition.Rotate180, null);
            else if (item.Item.JoinItemDefinition.Rotate180)
            {
                CommonTypeInfoBase.RotateBeam180FromCurrentPosition(beam);
                added180 = !added180;
            }
        }
        else
        {
            CommonTypeInfoBase.RotateBeamRevit(_frame.GetCreateBeamData(), beam, _fv.LeftToRight, item.Item.JoinItemDefinition.Rotate180, null);
            added180 = item.Item.JoinItemDefinition.Rotate180;
        }

        return added180;
    }
}
