using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Framing;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update;
using MideLia.Revit.FramingExtensions4D.Classes.Selection;

namespace MideLia.Revit.FramingExtensions4D.Classes
{
    /// <summary>
    /// Puts frames back to the settings of their configuration: the frame's own settings and its
    /// openings' settings are replaced by the configuration's, and the frame is framed again.
    /// </summary>
    public static class FrameDefaultUtilities
    {
        /// <summary>
        /// Resets every selected frame to its configuration as saved now and updates it. A frame whose host's
        /// layers changed since it was framed is reported (and left as it is). Cancelled when
        /// nothing was selected or the user stopped an update.
        /// </summary>
        public static Result ChangeWallFramingToDefault(List<WallAndFrames> hostsAndFrames, UIDocument uiDoc,
            Action<FramingHost> frameHostStructureChanged)
        {
            if (hostsAndFrames == null || !hostsAndFrames.Any())
            {
                return Result.Cancelled;
            }
            foreach (WallAndFrames hostAndFrames in hostsAndFrames)
            {
                foreach (TotalFrame frame in hostAndFrames.Frames ?? new List<TotalFrame>())
                {
                    if (frame?.LayerInfo?.MainLayer == null)
                    {
                        frameHostStructureChanged?.Invoke(hostAndFrames.FrameHost);
                        continue;
                    }
                    DefaultFrameInfo configuration = GetConfiguration(frame);
                    frame.SetDefault(configuration, true, true);
                    if (configuration is FrameConfigurationInfo frameConfiguration)
                    {
                        foreach (FrameOpening opening in frame.FrameOpenings ?? new List<FrameOpening>())
                        {
                            ApplySettingsToOpening(opening, hostAndFrames.FrameHost, frame, frameConfiguration, false);
                        }
                    }
                    if (FramingUpdater.GetUpdaterForFrame(hostAndFrames.FrameHost, frame).UpdateFrame(frame))
                    {
                        return Result.Cancelled;
                    }
                }
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// The configuration as saved now: the one the frame was made with (by its GUID, else its
        /// name), or the default configuration when that one is gone.
        /// </summary>
        private static DefaultFrameInfo GetConfiguration(TotalFrame frame)
        {
            var configurations = WallPlusConfigRepository.GetCachedConfigurationsRepository(true).Configurations?
                .Select(x => x.Item).Where(x => x != null).ToList() ?? new List<FrameConfigurationInfo>();
            string guid = (frame.GetDefaultFrameInfo() as FrameConfigurationInfo)?.GUID;
            string name = frame.CommonWallFrameInfo?.InitialConfigurationName;
            FrameConfigurationInfo saved = configurations.FirstOrDefault(x => !string.IsNullOrEmpty(guid) && x.GUID == guid)
                                           ?? configurations.FirstOrDefault(x => !string.IsNullOrEmpty(name) && x.ConfigurationName == name);
            return saved ?? DataClasses.DefaultConfig.Config.DefaultConfigurationName.GetCurrentConfig();
        }

        /// <summary>
        /// Gives the opening the configuration's settings for openings of its kind (door or
        /// window) and width; an opening that already has settings keeps them when asked.
        /// </summary>
        public static void ApplySettingsToOpening(FrameOpening opening, FramingHost frameHost, TotalFrame frame,
            FrameConfigurationInfo configuration, bool keepExistingSettings)
        {
            if (opening == null || frameHost == null || configuration == null)
            {
                return;
            }
            if (keepExistingSettings && opening.OpeningSettings != null)
            {
                return;
            }
            Document doc = frameHost.Document;
            Element openingElement = opening.OpeningInfo?.GetOpening(doc);
            if (openingElement == null)
            {
                return;
            }
            FrameOpeningUtils.GetWidthAndHeight(openingElement, frameHost, out double width, out _);
            WallOpeningType openingType = openingElement.Category?.Id.IntegerValue == (int)BuiltInCategory.OST_Doors
                ? WallOpeningType.Door
                : WallOpeningType.Window;
            DefaultOpeningFrameInfoBase settings = configuration.GetDefaultOpeningFramingSettings(
                frame.GetFrameConfigurationData(frameHost, openingType), openingElement, width);
            if (settings != null)
            {
                FrameOpeningSettingsApplyer.ApplyDeault(opening, settings, doc, frame);
            }
        }
    }
}
