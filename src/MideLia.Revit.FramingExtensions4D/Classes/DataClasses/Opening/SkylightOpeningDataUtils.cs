/*
 * Computes a SkylightOpeningData from the frame's current layer width, host slope and the distance
 * from the host's external side to the bottom of this layer. It assigns that single object to the
 * openings of the frame. Every exception is swallowed.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Layering;
using MideLia.Utilities.WpfUtils.Hosts;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MideLia.CollectionExtensions;
using System.Xml.Serialization;


namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public static class SkylightOpeningDataUtils
    {
        /// <summary>
        /// Every single frame opening that has OpeningInfo receives the same SkylightOpeningData
        /// reference, so a later change to it is seen by all of them. Openings without OpeningInfo
        /// are skipped.
        /// </summary>
        public static void RefreshSkylightData(TotalFrame frame, FramingHost frameHost)
        {
            try
            {
                SkylightOpeningData sOd = GetSkylightOpeningData(frame, frameHost);
                if (frame != null && frame.FrameOpenings != null)
                {
                    List<FrameOpening> o = frame.GetSingleFrameOpenings();
                    o.Where(x => x.OpeningInfo != null).ForEachExt(x => x.OpeningInfo.SkylightOpeningInfo = sOd);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// A null frame yields a default-valued object. If a step throws, fields set before it are
        /// kept and the partly filled object is still returned.
        /// </summary>
        public static SkylightOpeningData GetSkylightOpeningData(TotalFrame frame, FramingHost frameHost)
        {
            SkylightOpeningData s = new SkylightOpeningData();
            try
            {
                if (frame != null)
                {
                    s.CurrentLayerWidth = frame.LayerInfo.GetCurrentLayerWidth();
                    s.FrameHostSlope = frame.CommonWallFrameInfo.FrameHostSlope;
                    double yOffsetFromFrameHost = frame.GetDistanceFromFrameHostExternalSideToBottomOfThisFrameLayer(frameHost);
                    s.DistanceFromCurrentBottomToMeasureLayerTop = yOffsetFromFrameHost; 
                }
            }
            catch
            {
            }
            return s;
        }
    }
}
