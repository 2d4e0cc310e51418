using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    /// <summary>
    /// What the updaters of joined openings share: the framed host and its document, the frame
    /// and its directions, and the in-betweens (the places where two joined openings meet) of the
    /// joined opening being updated.
    /// </summary>
    public abstract class InBetweenBase
    {
        protected readonly Document _doc;

        protected FramingHost _frameHost;

        protected FrameVectors _frameVectors;

        protected TotalFrame _frame;

        /// <summary>
        /// The in-betweens of the joined opening, left to right.
        /// </summary>
        protected List<InBetweenVerticalOpeningJoin> _inBetweens = new List<InBetweenVerticalOpeningJoin>();

        protected InBetweenBase(FramingHost frameHost, TotalFrame frame, FrameVectors frameVectors)
        {
            _frameHost = frameHost;
            _doc = frameHost?.Document;
            _frame = frame;
            _frameVectors = frameVectors ?? frameHost?.Fv;
        }

        /// <summary>
        /// The frame the joined opening belongs to.
        /// </summary>
        public TotalFrame Frame
        {
            get { return _frame; }
            set { _frame = value; }
        }
    }
}
