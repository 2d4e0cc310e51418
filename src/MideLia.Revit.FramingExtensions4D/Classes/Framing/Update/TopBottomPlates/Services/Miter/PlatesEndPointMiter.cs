/*
 * Sets the end-cut planes of plate profile segments where one segment meets the next. The left and
 * right segment groups are joined into one left-to-right sequence, with the right group reversed.
 * Each shared joint then gets a cut direction built from the average of the two segments' pitches.
 * The two outer ends of the sequence get a cut along the frame's left-to-right direction. The
 * bottom and top plate classes either take this joint-by-joint path or hand the segments to
 * MiterToSteppedRidge, depending on the frame's corner-ridge settings and whether the profile
 * belongs to an opening.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter
{
    /// <summary>
    /// Holds the frame shared by the derived miter classes and the mitering steps they reuse.
    /// </summary>
    public class PlatesEndPointMiterBase
    {
        /// <summary>
        /// Supplies the direction vectors in FrameV and the per-segment slope decisions that every
        /// cut calculation reads.
        /// </summary>
        protected readonly TotalFrame _frame;

        protected PlatesEndPointMiterBase( TotalFrame frame )
        {
            _frame = frame;
        }

        /// <summary>
        /// First bisects every joint through EndPointToEndPointMiter, then walks each adjacent pair
        /// again. These later writes assign directly rather than through Set, so at the ends they
        /// touch they replace even an end marked as lengthened by other elements. Unlike the
        /// bisecting pass, the pitch here uses the rotateBySlope argument for every segment instead
        /// of asking the frame per segment.
        /// </summary>
        protected void FillPlanesHorInPerpendicularToProfile<T>( LeftProfileSegmentGroup<T> bottomLeftSegmentGroup,
            RightProfileSegmentGroup<T> bottomRightSegmentGroup, bool rotateBySlope, bool isBottom )
            where T : ProfileSegment
        {
            try
            {
                var segmentsInSequence = GetSegmentsInSequence( bottomLeftSegmentGroup, bottomRightSegmentGroup );
                EndPointToEndPointMiter( segmentsInSequence, rotateBySlope );

                var depthDirection = _frame.CommonWallFrameInfo.FrameV.BottomToTop;
                for( var i = 0; i < segmentsInSequence.Count - 1; i++ )
                {
                    var segment = segmentsInSequence[ i ];
                    var nextSegment = segmentsInSequence[ i + 1 ];

                    // When segment i has a perpendicular pitch, the start of segment i+1 becomes a
                    // square cut along LeftToRight at its own start point, with zero flange and
                    // External flange type.
                    if( ProfileSegment.CurrentPitchIsPerpendicular( segment.GetRealPitch( rotateBySlope, depthDirection ) ) )
                    {
                        if( MitterByParameters.IsAngle90( segment.GetRealPitch( rotateBySlope, depthDirection ), isBottom ) )
                        {
                            nextSegment.LeftLengthen = new EndLengthen( _frame.CommonWallFrameInfo.FrameV.LeftToRight,
                                nextSegment.ProfileCurve.GetStartPoint(), EndLengthenType.AutoCalculatedFromProfile );

                            nextSegment.StartFlange = 0;
                            nextSegment.StartFlangeType = StartFlangeType.External;
                        }
                        else
                        {
                            nextSegment.LeftLengthen = new EndLengthen( _frame.CommonWallFrameInfo.FrameV.LeftToRight,
                                nextSegment.ProfileCurve.GetStartPoint(), EndLengthenType.AutoCalculatedFromProfile );

                            nextSegment.StartFlange = 0;
                            nextSegment.StartFlangeType = StartFlangeType.External;
                        }
                    }

                    // This is the mirror case: a perpendicular next segment squares off the end of
                    // segment i at its own end point.
                    if( ProfileSegment.CurrentPitchIsPerpendicular( nextSegment.GetRealPitch( rotateBySlope, depthDirection ) ) )
                    {
                        if( MitterByParameters.IsAngle90( nextSegment.GetRealPitch( rotateBySlope, depthDirection ), isBottom ) )
                        {
                            segment.RightLengthen = new EndLengthen( _frame.CommonWallFrameInfo.FrameV.LeftToRight,
                                segment.ProfileCurve.GetEndPoint(), EndLengthenType.AutoCalculatedFromProfile );

                            segment.EndFlange = 0;
                            segment.EndFlangeType = StartFlangeType.External;
                        }
                        else
                        {
                            segment.RightLengthen = new EndLengthen( _frame.CommonWallFrameInfo.FrameV.LeftToRight,
                                segment.ProfileCurve.GetEndPoint(), EndLengthenType.AutoCalculatedFromProfile );

                            segment.EndFlange = 0;
                            segment.EndFlangeType = StartFlangeType.External;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Works on joint i between segments i and i+1; an empty list does nothing, and a single
        /// segment only receives the two outer square cuts. For example, pitches of 0 and 0.6 rad
        /// give an angle of 0.3. LeftToRight is then rotated by π/2 + 0.3 about the axis, and the
        /// result is crossed with that axis to give the cut direction. With both pitches 0 and
        /// LeftToRight perpendicular to the axis, the cut comes back along LeftToRight, which
        /// matches the square outer ends.
        /// </summary>
        protected void EndPointToEndPointMiter<T>( List<T> segments, bool fallbackRotateBySlope ) where T : ProfileSegment
        {
            try
            {
                for( var i = 0; i < segments.Count - 1; i++ )
                {
                    // Re-read on each pass because the in-plan branch below overwrites these
                    // locals for a single joint.
                    var depthDirection = _frame.CommonWallFrameInfo.FrameV.BottomToTop;
                    var currentNormal = _frame.CommonWallFrameInfo.FrameV.LeftToRight;

                    // Each segment's pitch uses the frame's slope decision for that segment, with
                    // fallbackRotateBySlope passed along. The joint angle is the mean of the two
                    // pitches, which splits the bend evenly between both ends.
                    var angle = ( segments[ i ].GetRealPitch( _frame.IsRotateBySlope( segments[ i ], fallbackRotateBySlope ), depthDirection ) +
                                  segments[ i + 1 ].GetRealPitch( _frame.IsRotateBySlope( segments[ i + 1 ], fallbackRotateBySlope ), depthDirection ) ) / 2;

                    var rotateNormal = _frame.CommonWallFrameInfo.FrameV.Normal;

                    // Only when neither segment follows the slope is the cut kept in plan. The
                    // directions are flattened to the horizontal and the rotation runs about world
                    // Z. These flattened values apply to this joint only.
                    if( !_frame.IsRotateBySlope( segments[ i ], fallbackRotateBySlope ) &&
                        !_frame.IsRotateBySlope( segments[ i + 1 ], fallbackRotateBySlope ) )
                    {
                        depthDirection = depthDirection.GetXYZWithZ( 0 ).Normalize();
                        currentNormal = currentNormal.GetXYZWithZ( 0 ).Normalize();
                        rotateNormal = XYZ.BasisZ;
                    }

                    // The extra π/2 turns the in-wall direction so that the cross product below
                    // yields a cut plane direction rather than a vector along the plate.
                    var rotate = Transform.CreateRotation( rotateNormal, Math.PI / 2 + angle );
                    var normal = rotate.OfVector( currentNormal );
                    var newMiter = normal.CrossProduct( rotateNormal ).Normalize();

                    // Both sides of the joint share one direction and one point. The point is
                    // segment i's end, so the left cut of segment i+1 passes through the previous
                    // segment's end point, not its own start.
                    segments[ i ].RightLengthen = Set( segments[ i ].RightLengthen, new EndLengthen( newMiter,
                        segments[ i ].ProfileCurve.GetEndPoint(), EndLengthenType.AutoCalculatedFromProfile ) );

                    segments[ i + 1 ].LeftLengthen = Set( segments[ i + 1 ].LeftLengthen, new EndLengthen( newMiter,
                        segments[ i ].ProfileCurve.GetEndPoint(), EndLengthenType.AutoCalculatedFromProfile ) );
                }

                // The outer ends have no neighbour to bisect with, so they get a plain cut along
                // LeftToRight. This still goes through Set, so external lengthening survives there
                // too.
                var firstSegment = segments.FirstOrDefault();
                if( firstSegment != null )
                {
                    firstSegment.LeftLengthen = Set( firstSegment.LeftLengthen, new EndLengthen( _frame.CommonWallFrameInfo.FrameV.LeftToRight,
                            firstSegment.ProfileCurve.GetStartPoint(), EndLengthenType.AutoCalculatedFromProfile ) );
                }

                var lastSegment = segments.LastOrDefault();
                if( lastSegment != null )
                {
                    lastSegment.RightLengthen = Set( lastSegment.RightLengthen, new EndLengthen( _frame.CommonWallFrameInfo.FrameV.LeftToRight,
                            lastSegment.ProfileCurve.GetEndPoint(), EndLengthenType.AutoCalculatedFromProfile ) );
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Keeps an existing lengthen whose type is ExternallyLengthenedByOtherElements and
        /// otherwise returns the new one. A null existing value fails the pattern and is replaced.
        /// </summary>
        private EndLengthen Set( EndLengthen existing, EndLengthen newly )
        {
            if( existing is { LengthenType: EndLengthenType.ExternallyLengthenedByOtherElements } )
                return existing;

            return newly;
        }

        /// <summary>
        /// For example, left [A, B] and right [C, D] give [A, B, D, C]. ToList makes copies, so the
        /// groups' own collections keep their order.
        /// </summary>
        protected static List<T> GetSegmentsInSequence<T>( LeftProfileSegmentGroup<T> bottomLeftSegmentGroup,
            RightProfileSegmentGroup<T> bottomRightSegmentGroup ) where T : ProfileSegment
        {
            var bottomLeftSegments = bottomLeftSegmentGroup.Segments.ToList();
            var bottomRightSegments = bottomRightSegmentGroup.Segments.ToList();
            bottomRightSegments.Reverse();
            bottomLeftSegments.AddRange( bottomRightSegments );
            var segmentsInSequence = bottomLeftSegments;
            return segmentsInSequence;
        }
    }

    /// <summary>
    /// Bottom-plate variant, which can route the segments to a stepped ridge instead of plain joint
    /// bisection.
    /// </summary>
    public class PlatesEndPointMiter : PlatesEndPointMiterBase
    {
        private readonly Document _doc;
        private readonly bool _isOpeningProfile;
        /// <summary>
        /// Only consulted for opening profiles, where it replaces the ridge block from the frame
        /// settings.
        /// </summary>
        private RidgeBlock _externalRidgeBlock;

        public PlatesEndPointMiter( TotalFrame frame, Document doc, RidgeBlock externalRidgeBlock = null, bool isOpeningProfile = false )
            : base( frame )
        {
            _externalRidgeBlock = externalRidgeBlock;
            _isOpeningProfile = isOpeningProfile;
            _doc = doc;
        }

        /// <summary>
        /// Takes the ridge path when the frame has bottom corner ridges or the profile is an
        /// opening. The plate count starts from the frame, becomes 2 for a pad, and becomes 1 for
        /// an opening with an external ridge block.
        /// </summary>
        public void FillPlanes( LeftProfileSegmentGroup<BottomProfileSegment> leftSegments, RightProfileSegmentGroup<BottomProfileSegment> rightSegments,
            bool isBottomPad )
        {
            try
            {
                var cornerSegmentRotateBySlope = _frame.IsBottomRotateBySlope();

                if( _frame.GetDefaultFrameInfo().RidgeSettings.IsBottomCornerRidges() || _isOpeningProfile )
                {
                    var additionalPlateCount = PlateFrameExtensionUtils.GetBottomPlateCount( _frame );

                    if( isBottomPad )
                        additionalPlateCount = 2;

                    var ridgeBlock = _frame.DefaultFrameInfo.RidgeSettings.SteppedBottomPlateRidge;

                    // This check comes after the pad override, so for an opening with its own
                    // ridge block the count is 1 even when isBottomPad is true.
                    if( _isOpeningProfile && _externalRidgeBlock != null )
                    {
                        ridgeBlock = _externalRidgeBlock;
                        additionalPlateCount = 1;
                    }

                    new MiterToSteppedRidge( _frame, ridgeBlock, _doc, additionalPlateCount )
                        .FillPlanesHorInPerpendicularToRidge( leftSegments, rightSegments,
                            cornerSegmentRotateBySlope, isBottom: false );
                }
                else
                {
                    // Without corner ridges and outside an opening, the joints are bisected and
                    // the outer ends are squared directly.
                    var segmentsInSequence = GetSegmentsInSequence( leftSegments, rightSegments );
                    EndPointToEndPointMiter( segmentsInSequence, cornerSegmentRotateBySlope );
                }
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Top-plate counterpart; here an opening profile never takes the ridge path.
    /// </summary>
    public class TopPlateEndPointsMiter : PlatesEndPointMiterBase
    {
        private readonly Document _doc;
        private bool _isOpeningProfile;

        public TopPlateEndPointsMiter( TotalFrame frame, Document doc, bool isOpeningProfile = false ) : base( frame )
        {
            _isOpeningProfile = isOpeningProfile;
            _doc = doc;
        }

        public void FillPlanes( LeftProfileSegmentGroup<TopProfileSegment> leftSegments, RightProfileSegmentGroup<TopProfileSegment> rightSegments,
            bool isTopCover )
        {
            try
            {
                // The frame's top-plate slope setting serves as the fallback for segments the
                // frame does not decide individually.
                var cornerSegmentRotateBySlope = _frame.IsTopRotateBySlope();

                // Both conditions are required, the reverse of the bottom class, where either one
                // is enough.
                if( _frame.GetDefaultFrameInfo().RidgeSettings.IsTopCornerRidges() && !_isOpeningProfile )
                {
                    int additionalPlateCount = PlateFrameExtensionUtils.GetTopPlateCount( _frame );

                    // A top cover overrides the frame's top plate count with 2 before the ridge
                    // miter is built.
                    if( isTopCover )
                        additionalPlateCount = 2;

                    new MiterToSteppedRidge( _frame, _frame.DefaultFrameInfo.RidgeSettings.SteppedTopPlateRidge, _doc, additionalPlateCount )
                        .FillPlanesHorInPerpendicularToRidge( leftSegments, rightSegments,
                            cornerSegmentRotateBySlope, isBottom: true );
                }
                else
                {
                    // Same plain path as the bottom class, driven by the top-plate slope fallback.
                    var segmentsInSequence = GetSegmentsInSequence( leftSegments, rightSegments );
                    EndPointToEndPointMiter( segmentsInSequence, cornerSegmentRotateBySlope );
                }
            }
            catch
            {
            }
        }
    }
}
