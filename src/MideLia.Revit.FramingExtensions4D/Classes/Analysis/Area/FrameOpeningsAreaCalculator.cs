/*
 * Sums the areas of a frame's openings. GetOpeningProfileModels refreshes each single opening
 * through the frame manager and builds its offset profile. Calculate passes each profile's ordered
 * curves to PolygonAreaCalculator and adds up the results. Running it changes the opening info
 * stored on the frame.
 */
using System.Collections.Generic;
using System.Linq;
using MideLia.Geometry.AreaCalculator;
using MideLia.Geometry.DataClasses;
using MideLia.Repository.Extensions;
using MideLia.Revit.FramingExtensions4D.Classes.Assembly;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Framing;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace MideLia.Revit.FramingExtensions4D.Classes.Analysis.Area
{
    public class FrameOpeningsAreaCalculator : ICalculator
    {
        private readonly FramingHost _frameHost;
        private readonly TotalFrame _frame;

        public FrameOpeningsAreaCalculator(FramingHost frameHost, TotalFrame frame)
        {
            _frameHost = frameHost;
            _frame = frame;
        }

        /// <summary>
        /// Failures are dropped per profile, so the sum covers only the profiles that worked.
        /// Example: openings of 2.0 and 1.5 give 3.5, or 2.0 if the second one throws.
        /// </summary>
        public double Calculate()
        {
            double area = 0;
            try
            {
                var openingProfileModels = GetOpeningProfileModels();
                foreach(var profileModel in openingProfileModels)
                {
                    try
                    {
                        var polygonAreaCalculator = new PolygonAreaCalculator(profileModel.GetAllCurvesInContiniousManerLikeInCurveArray());
                        var openingArea = polygonAreaCalculator.Calculate();
                        area += openingArea;
                    }
                    catch { }
                }
            }
            catch { }
            return area;
        }

        private List<ProfileCurveModel> GetOpeningProfileModels()
        {
            var profileModels = new List<ProfileCurveModel>();
            try
            {
                var frameManager = WallFramingManager.GetFrameManager(_frameHost, _frame);
                List<FrameOpening> allOpeningsWithChange;
                List<FrameOpening> allOpeningsWithoutChange;
                List<FrameOpening> outOfWallBoundingBoxOpenings;
                OpeningUpdater.GetOpeningChanges(frameManager.FrameHostOpenings.ToList(), frameManager.Frame.FrameOpenings, out allOpeningsWithChange, out allOpeningsWithoutChange, out outOfWallBoundingBoxOpenings, _frameHost.Document, _frameHost, _frame, frameManager.FrameHostProfile.ProfilePlane);
                // Each stored opening is split into single openings. A failing single opening is
                // skipped and the others are still added.
                foreach(var frameOpening in _frame.FrameOpenings)
                {
                    foreach(var singleOpening in frameOpening.GetSingleFrameOpenings(false))
                    {
                        try
                        {
                            // The order matters: top point first, then refresh, then profile. The
                            // profile is read from the opening info as just updated, using the
                            // single opening's own top and bottom offsets.
                            singleOpening.OpeningInfo.SetTopPoint(_frame.CommonWallFrameInfo.FrameV.BottomToTop);
                            OpeningUpdater.RefreshOpeningInfo(frameOpening, _frameHost.Document, _frame, frameManager);
                            var profileModel = singleOpening.OpeningInfo.GetOffsetedProfileCurveModelOfOpening(singleOpening, _frame.CommonWallFrameInfo.FrameV, true, singleOpening.GetTopOffset(true), singleOpening.GetBottomOffset(true), true, true);
                            profileModels.Add(profileModel);
                        }
                        catch { }
                    }
                }
            }
            catch { }
            // If the frame manager or the change check throws, the list comes back empty or
            // partial, and Calculate sums whatever it holds.
            return profileModels;
        }
    }
}
