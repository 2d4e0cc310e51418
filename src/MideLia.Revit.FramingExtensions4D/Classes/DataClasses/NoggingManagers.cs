/*
 * Gathers a frame's nogging managers into one list, chosen by flags. A vertical request takes only
 * the frame's vertical manager, and a cut-opening request takes only the cut-openings manager.
 * Otherwise it takes the frame's eight numbered managers when the second and third exist, or else
 * builds a new manager for each nogging in the default configuration.
 */
using System.Collections.Generic;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class NoggingManagers
    {
        /// <summary>
        /// Список всех менеджеров блокировки
        /// </summary>
        public List<NoggingsManager> Managers { get; set; }

        public NoggingManagers()
        {
        }

        public NoggingManagers(TotalFrame frame, bool isVertical = false, bool isCutOpening = false)
        {
            // isVertical is checked before isCutOpening, so it wins when both are set.
            if (isVertical)
            {
                Managers = new List<NoggingsManager> { frame.VerticalNoggingManager };
            }
            else if (isCutOpening)
            {
                Managers = new List<NoggingsManager> { frame.CutOpeningsManager };
            }
            else if (frame.NoggingManager2 != null && frame.NoggingManager3 != null)
            {
                Managers = new List<NoggingsManager> {
                    frame.NoggingManager,
                    frame.NoggingManager2,
                    frame.NoggingManager3,
                    frame.NoggingManager4,
                    frame.NoggingManager5,
                    frame.NoggingManager6,
                    frame.NoggingManager7,
                    frame.NoggingManager8
                };
            }
            else
            {
                Managers = new List<NoggingsManager>();

                var noggings = frame.DefaultFrameInfo.NoggingsConfiguration.
                    Noggings;
                foreach (var n in noggings)
                {
                    // Each new manager wraps one configured NoggingSettings and holds no segments
                    // yet.
                    Managers.Add(new NoggingsManager(n));
                }
            }
        }
    }
}
