/*
 * Builds the nogging settings list from the default frame info: one vertical entry, one
 * cut-opening entry, or the eight standard entries, each made by the migrating NoggingSettings
 * constructor without a frame.
 */
using System.Collections.Generic;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.WPFStyles.ObservableCollections;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.FramingExtensions4D.Forms.MarkupExtensions;
using MideLia.Revit.FramingExtensions4D.Framing.Config;
using MideLia.Revit.WPFStyles.EventsHandlers;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

public class NoggingsConfiguration
{
    public List<NoggingSettings> Noggings { get; set; }

    /// <summary>
    /// Leaves Noggings null.
    /// </summary>
    public NoggingsConfiguration() { }



    /// <summary>
    /// isVertical is checked first, so passing both flags gives the vertical list.
    /// </summary>
    public NoggingsConfiguration(DefaultFrameInfo defaultFrameInfo, bool isVertical = false, bool isCutOpening = false)
    {
        if (isVertical)
        {
            Noggings = new List<NoggingSettings>()
            {
                new NoggingSettings(defaultFrameInfo.DefaultVerticalNoggingInfo)
            };
            return;
        }
        if (isCutOpening)
        {
            Noggings = new List<NoggingSettings>()
            {
                new NoggingSettings(defaultFrameInfo.DefaultCutOpeningsInfo)
            };
            return;
        }

        // The entries keep the order of the eight default slots.
        Noggings = new List<NoggingSettings>()
        {
            new NoggingSettings(defaultFrameInfo.DefaultNoggingInfo),
            new NoggingSettings(defaultFrameInfo.DefaultNoggingInfo2),
            new NoggingSettings(defaultFrameInfo.DefaultNoggingInfo3),
            new NoggingSettings(defaultFrameInfo.DefaultNoggingInfo4),
            new NoggingSettings(defaultFrameInfo.DefaultNoggingInfo5),
            new NoggingSettings(defaultFrameInfo.DefaultNoggingInfo6),
            new NoggingSettings(defaultFrameInfo.DefaultNoggingInfo7),
            new NoggingSettings(defaultFrameInfo.DefaultNoggingInfo8),
        }; 
    }

}
