using Autodesk.Revit.DB;
using MideLia.Geometry.DataClasses;
using MideLia.GeometryAnalyzer.Analyzers;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils
{
    public static class ProfileCurveModelUtils
    {
        /// <summary>
        /// The host's profile in the layer split into bottom, right, top and left curves, left to
        /// right as given and bottom to top as the profile plane runs; the uncut bottom and top are
        /// kept.
        /// </summary>
        public static ProfileCurveModel GetProfileCurveModel(FramingHost frameHost, HostObjectProfileInLayer profile, XYZ leftToRight)
        {
            XYZ bottomToTop = profile.ProfilePlane?.BottomToTop ?? frameHost.Fv.BottomToTop;
            return ProfileCurveModelAnalyzer.GetProfileCurveModel(profile.Profile, null, leftToRight, bottomToTop, true);
        }
    }
}
