/*
 * Applies miter settings from a wall frame's tool settings to its plate beams and wall-end beams,
 * switching beam joins on or off and setting whether beam ends are extended. The TotalFrame
 * overload reads the three flags once and passes them to the generic overload for each of the four
 * top and bottom segment groups. It then sets the wall-end beams and lets the document auto-join.
 * Every overload swallows its exceptions, so a failure leaves the beams handled so far changed and
 * the rest untouched.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;


namespace MideLia.Revit.FramingExtensions4D.Classes.Utils
{
    public static class MitterUtils
    {
        public static void MitterTopBottomBeams(TotalFrame totalWallFrame, Document doc)
        {
            try
            {
                var mitter = totalWallFrame.CommonWallFrameInfo.ToolsSettings.MitterTopBottomPlates.Value;
                var mitterSideStudsWithPlates = totalWallFrame.CommonWallFrameInfo.ToolsSettings.MitterSideStudPlates.Value;
                var disAllowJoins = totalWallFrame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;

                // Each group runs in its own try block, so an error in one group does not keep the
                // remaining groups from being processed.
                try
                {
                    MitterTopBottomBeams<TopProfileSegment>(
                        totalWallFrame.TopLeftProfileSegmentGroup.Segments,
                        doc,
                        mitter,
                        miterSideStudWithPlate: mitterSideStudsWithPlates,
                        disAllowJoins: disAllowJoins);
                }
                catch
                {

                }
                try
                {

                    MitterTopBottomBeams<TopProfileSegment>(
                        totalWallFrame.TopRightProfileSegmentGroup.Segments,
                        doc,
                        mitter,
                        miterSideStudWithPlate: mitterSideStudsWithPlates,
                        disAllowJoins: disAllowJoins);
                }
                catch
                {

                }
                try
                {

                    MitterTopBottomBeams<BottomProfileSegment>(
                        totalWallFrame.BottomLeftProfileSegmentGroup.Segments,
                        doc,
                        mitter,
                        miterSideStudWithPlate: mitterSideStudsWithPlates,
                        disAllowJoins: disAllowJoins);
                }
                catch
                {

                }
                try
                {

                    MitterTopBottomBeams<BottomProfileSegment>(
                        totalWallFrame.BottomRightProfileSegmentGroup.Segments,
                        doc,
                        mitter,
                        miterSideStudWithPlate: mitterSideStudsWithPlates,
                        disAllowJoins: disAllowJoins);
                }
                catch
                {

                }
                // For end beams, mitering side studs with plates takes precedence and allows
                // joins; otherwise the disallow flag applies, and with both flags false the joins
                // are left as they are. Their extension then follows the side-stud flag alone,
                // whatever the plate miter flag is.
                if (mitterSideStudsWithPlates)
                {
                    totalWallFrame.GetWallEndBeams(doc).ForEach(x => BeamCreator.AllowJoins(x));
                }
                else if (disAllowJoins)
                {
                    totalWallFrame.GetWallEndBeams(doc).ForEach(x => BeamCreator.DisallowJoins(x));
                }
                totalWallFrame.GetWallEndBeams(doc).ForEach(x => BeamCreator.SetExtended(x, mitterSideStudsWithPlates));

                // Runs after every join and extension flag is set, so automatic joining sees the
                // final state.
                doc.AutoJoinElements();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Visits every beam of every segment and skips beams whose ExtensionUtility is null. Point
        /// index 0 goes with the segment's left end and index 1 with its right end.
        /// </summary>
        public static void MitterTopBottomBeams<T>(
            List<T> segments,
            Document doc,
            bool mitter,
            bool miterSideStudWithPlate,
            bool disAllowJoins) where T : ProfileSegment
        {
            try
            {
                foreach (T l in segments)
                {
                    ProfileSegment ps = l as ProfileSegment;

                    var beams = ps.GetAllBeams(doc);
                    foreach (var beam in beams)
                    {
                        if (beam?.ExtensionUtility != null)
                        {
                            if (mitter)
                            {
                                BeamCreator.AllowJoins(beam);
                            }

                            // An end is extended only when mitering is on and the end is not a
                            // wall end, unless side studs are mitered with plates. Example: mitter
                            // true, IsEndLeft true and miterSideStudWithPlate false give
                            // extendLeft false; with miterSideStudWithPlate true it is true; with
                            // mitter false both ends are false.
                            bool extendLeft = mitter && (!ps.IsEndLeft || miterSideStudWithPlate);
                            bool extendRight = mitter && (!ps.IsEndRight || miterSideStudWithPlate);

                            BeamCreator.SetExtended(beam, getPointIndex: 0, extend: extendLeft);
                            BeamCreator.SetExtended(beam, getPointIndex: 1, extend: extendRight);

                            // A wall end without side-stud mitering is kept unextended, and with
                            // disAllowJoins its join at that point is also turned off; nothing
                            // here re-allows joins when mitter is false.
                            if (ps.IsEndLeft && !miterSideStudWithPlate)
                            {
                                BeamCreator.SetExtended(beam, getPointIndex: 0, extend: false);
                                if (disAllowJoins)
                                {
                                    BeamCreator.DisallowJoin(beam, getPointIndex: 0);
                                }
                            }

                            if (ps.IsEndRight && !miterSideStudWithPlate)
                            {
                                BeamCreator.SetExtended(beam, getPointIndex: 1, extend: false);
                                if (disAllowJoins)
                                {
                                    BeamCreator.DisallowJoin(beam, getPointIndex: 1);
                                }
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
        /// Works on a plain beam list: joins are allowed when mitering, and each beam's extension
        /// is set to the mitter flag; the first exception stops the remaining beams.
        /// </summary>
        public static void MitterTopBottomBeams(List<FamilyInstance> beams, bool mitter)
        {
            try
            {
                foreach (FamilyInstance item in beams)
                {
                    if (mitter)
                    {
                        BeamCreator.AllowJoins(item);
                    }
                    BeamCreator.SetExtended(item, mitter);
                }

            }
            catch
            {

            }
        }
    }
}
