using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using Curve = Autodesk.Revit.DB.Curve;
using XYZ = Autodesk.Revit.DB.XYZ;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    public partial class JoinedOpeningUpdater
    {
        /// <summary>
        /// The opening on the left of the in-between is a door.
        /// </summary>
        private bool LeftSideOfInBetweenIsDoor(OpeningsInBetween inBetween, JoinedFrameOpening jOpening)
        {
            return IsDoor(jOpening.FindFrameOpening(inBetween?.Left?.Item));
        }

        /// <summary>
        /// The opening on the right of the in-between is a door.
        /// </summary>
        private bool RightSideOfInBetweenIsDoor(OpeningsInBetween inBetween, JoinedFrameOpening jOpening)
        {
            return IsDoor(jOpening.FindFrameOpening(inBetween?.Right?.Item));
        }

        /// <summary>
        /// One of the two openings meeting at the in-between is a door.
        /// </summary>
        private bool AnySideOfInBetweenIsDoor(OpeningsInBetween inBetween, JoinedFrameOpening jOpening)
        {
            return LeftSideOfInBetweenIsDoor(inBetween, jOpening) || RightSideOfInBetweenIsDoor(inBetween, jOpening);
        }

        private bool IsDoor(FrameOpening opening)
        {
            return opening != null && opening.GetOpeningCategory(_doc) == BuiltInCategory.OST_Doors;
        }

        /// <summary>
        /// The joined opening configuration for the gap between two neighbouring openings: with
        /// <paramref name="keepExisting"/> the one the in-between between them already has, else
        /// the default joined configuration for the gap's width (the door-to-window ranges when
        /// one of them is a door).
        /// </summary>
        private JoinedOpeningConfig GetConfig(FrameOpening openingLeft, FrameOpening openingRight,
            JoinedFrameOpening jOpening, bool keepExisting)
        {
            if (keepExisting && jOpening.InBetweens?.InBetweens != null)
            {
                var existing = jOpening.InBetweens.InBetweens.FirstOrDefault(x =>
                    x.InBetween?.Left?.Item == openingLeft.OpeningInfo.OpeningUID &&
                    x.InBetween?.Right?.Item == openingRight.OpeningInfo.OpeningUID);
                if (existing?.Config != null)
                {
                    return existing.Config;
                }
            }

            var inBetween = GetInBetween(openingLeft, openingRight);
            bool anyDoor = IsDoor(openingLeft) || IsDoor(openingRight);
            FrameConfigurationData confData = _frame.GetFrameConfigurationData(_frameHost,
                anyDoor ? WallOpeningType.Door : WallOpeningType.Window);
            return _frame.DefaultFrameInfo.GetDefaultJoindedOpeningSettings(confData,
                anyDoor ? (int)BuiltInCategory.OST_Doors : (int)BuiltInCategory.OST_Windows, inBetween.GapWidth);
        }

        /// <summary>
        /// The in-betweens of the joined opening from left to right: the outer left edge of the
        /// first opening, the gap between each two neighbouring openings, and the outer right edge
        /// of the last opening; each gap with its configuration.
        /// </summary>
        private List<InBetweenVerticalOpeningJoin> GetInBetweens(JoinedFrameOpening jOpening, bool keepExistingConfigs)
        {
            var result = new List<InBetweenVerticalOpeningJoin>();
            var openings = jOpening.OpeningsInJoin;
            if (openings == null || openings.Count == 0)
            {
                return result;
            }

            var first = openings.First();
            var firstLeft = first.OpeningInfo.GetLeftCurveWithOpeningOffset(_frameVectors, first, true, true);
            result.Add(new InBetweenVerticalOpeningJoin
            {
                Uid = Guid.NewGuid().ToString(),
                InBetween = new OpeningsInBetween
                {
                    Right = new OpeningVerticalEdge(first.OpeningInfo.OpeningUID, new SerializableCurve(firstLeft)),
                    Common = new OpeningVerticalEdge(string.Empty, new SerializableCurve(firstLeft))
                },
                IsMostLeftInBetweenInJoinedOpening = true
            });

            for (int i = 0; i < openings.Count - 1; i++)
            {
                var left = openings[i];
                var right = openings[i + 1];
                var inBetween = GetInBetween(left, right);
                result.Add(new InBetweenVerticalOpeningJoin
                {
                    Uid = FindExistingUid(jOpening, inBetween) ?? Guid.NewGuid().ToString(),
                    InBetween = inBetween,
                    Config = GetConfig(left, right, jOpening, keepExistingConfigs),
                    // Trimmers go in from the side of the door, so its full-height trimmer stays
                    // next to it.
                    InsertFromRight = IsDoor(right) && !IsDoor(left)
                });
            }

            var last = openings.Last();
            var lastRight = last.OpeningInfo.GetRightCurveWithOpeningOffset(_frameVectors, last, true, true);
            result.Add(new InBetweenVerticalOpeningJoin
            {
                Uid = Guid.NewGuid().ToString(),
                InBetween = new OpeningsInBetween
                {
                    Left = new OpeningVerticalEdge(last.OpeningInfo.OpeningUID, new SerializableCurve(lastRight)),
                    Common = new OpeningVerticalEdge(string.Empty, new SerializableCurve(lastRight))
                },
                IsMostRightInBetweenInJoinedOpening = true
            });

            // The outer edges take the configuration of the gap next to them and keep their UIDs.
            result.First().Config = result[1 % result.Count].Config;
            result.Last().Config = result[Math.Max(0, result.Count - 2)].Config;
            var stored = jOpening.InBetweens?.InBetweens;
            result.First().Uid = stored?.FirstOrDefault(x => x.IsMostLeftInBetweenInJoinedOpening)?.Uid ?? result.First().Uid;
            result.Last().Uid = stored?.FirstOrDefault(x => x.IsMostRightInBetweenInJoinedOpening)?.Uid ?? result.Last().Uid;
            return result;
        }

        /// <summary>
        /// The gap between two neighbouring openings: the right edge of the left one, the left
        /// edge of the right one and the line in the middle between them.
        /// </summary>
        private OpeningsInBetween GetInBetween(FrameOpening left, FrameOpening right)
        {
            Curve leftEdge = left.OpeningInfo.GetRightCurveWithOpeningOffset(_frameVectors, left, true, true);
            Curve rightEdge = right.OpeningInfo.GetLeftCurveWithOpeningOffset(_frameVectors, right, true, true);
            XYZ offset = CurveUtils.GetEndPoint(rightEdge, 0) - CurveUtils.GetEndPoint(leftEdge, 0);
            XYZ across = _frameVectors.LeftToRight * offset.DotProduct(_frameVectors.LeftToRight) / 2;
            Curve common = leftEdge.CreateTransformed(Transform.CreateTranslation(across));
            return new OpeningsInBetween
            {
                Left = new OpeningVerticalEdge(left.OpeningInfo.OpeningUID, new SerializableCurve(leftEdge)),
                Right = new OpeningVerticalEdge(right.OpeningInfo.OpeningUID, new SerializableCurve(rightEdge)),
                Common = new OpeningVerticalEdge(string.Empty, new SerializableCurve(common))
            };
        }

        /// <summary>
        /// The UID of the stored in-between between the same two openings, so trimmer sets placed
        /// in the gap before stay attached to it.
        /// </summary>
        private static string FindExistingUid(JoinedFrameOpening jOpening, OpeningsInBetween inBetween)
        {
            return jOpening.InBetweens?.InBetweens?.FirstOrDefault(x =>
                x.InBetween?.Left?.Item == inBetween.Left.Item && x.InBetween?.Right?.Item == inBetween.Right.Item)?.Uid;
        }
    }
}
