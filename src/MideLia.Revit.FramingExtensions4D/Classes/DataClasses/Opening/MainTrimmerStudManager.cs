using System;
using System.Collections.Generic;
using System.Linq;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.TrimmerStudManagers;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The trimmers on the sides of an opening: the layer nearest the opening, with the further
    /// layers as its children.
    /// </summary>
    public class MainTrimmerStudManager : SingleTrimmerStudManager
    {
        /// <summary>
        /// How many trimmer layers an opening configuration describes.
        /// </summary>
        public const int CountOfTrimmerManagers = 3;

        public MainTrimmerStudManager()
        {
        }

        public MainTrimmerStudManager(int count) : base(count)
        {
        }

        /// <summary>
        /// The further trimmer layers, outward from this one.
        /// </summary>
        public List<SingleTrimmerStudManager> Children { get; set; } = new List<SingleTrimmerStudManager>();

        protected override IEnumerable<SingleTrimmerStudManager> GetLayers()
        {
            yield return this;
            if (Children != null)
            {
                foreach (SingleTrimmerStudManager child in Children.Where(x => x != null))
                {
                    yield return child;
                }
            }
        }

        /// <summary>
        /// The studs of every layer with the UID of the opening they stand at (this manager's
        /// opening for a child that names none).
        /// </summary>
        public List<Tuple<VerticalFrameSegment, string>> GetAllSegmentsWithOpeningUid()
        {
            var result = new List<Tuple<VerticalFrameSegment, string>>();
            foreach (SingleTrimmerStudManager layer in GetLayers())
            {
                string uid = string.IsNullOrWhiteSpace(layer.AttachedToOpeningUid) ? AttachedToOpeningUid : layer.AttachedToOpeningUid;
                result.AddRange(layer.GetAllSegments().Select(x => new Tuple<VerticalFrameSegment, string>(x, uid)));
            }
            return result;
        }
    }
}
