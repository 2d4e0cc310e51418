/*
 * Re-places the members of every brace group of a frame on the lines BraceUpdater.GetBraceLine
 * gives, and removes a brace's beams when its ends meet. Each member picks its symbol by
 * direction: square to the frame's bottom-to-top vector takes the horizontal type, otherwise the
 * brace type. There is no opening check and no cutting against studs or noggings, only the end
 * cuts PlaceBrace makes.
 */
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    /// <summary>
    /// Updates the groups of braces of a frame: each member of a group keeps to the members it
    /// was drawn between; the diagonal ones take the group's brace type, the level ones its
    /// horizontal type (the frame's stud type when a type is not found).
    /// </summary>
    public class BraceGroupUpdater
    {
        private const double Tolerance = 1e-6;

        private readonly TotalFrame _frame;
        private readonly FramingHost _frameHost;
        /// <summary>
        /// May be null; PlaceBrace then returns without touching the member.
        /// </summary>
        private readonly FamilySymbol _defaultSymbol;

        public BraceGroupUpdater(TotalFrame frame, FramingHost frameHost, FamilySymbol defaultSymbol)
        {
            _frame = frame;
            _frameHost = frameHost;
            _defaultSymbol = defaultSymbol;
        }

        public void UpdateBraceGroups()
        {
            Document doc = _frameHost.Document;
            var manager = _frame.BracingGroupManager;
            if (manager?.Groups == null)
            {
                return;
            }
            var level = _frameHost.ParentHost != null ? doc.GetElement(_frameHost.ParentHost.LevelId) as Level : null;
            // Normalized so that its dot with the unit direction is the cosine of the angle
            // between them.
            XYZ up = _frame.CommonWallFrameInfo.FrameV.BottomToTop.Normalize();
            foreach (BraceGroup group in manager.Groups.Where(x => x?.Items != null))
            {
                // A group's own settings win over the manager's.
                BraceGroupSettings settings = group.Settings ?? manager.Settings;
                FamilySymbol braceSymbol = GetSymbol(doc, settings);
                FamilySymbol horizontalSymbol = GetSymbol(doc, settings?.HorizontalType);
                foreach (DiagonalFrameSegment item in group.Items.Where(x => x?.ProfileCurve != null))
                {
                    Line line = BraceUpdater.GetBraceLine(doc, item);
                    if (line == null)
                    {
                        item.RemoveAllBeams(doc);
                        continue;
                    }
                    // With up (0,0,1), direction (1,0,0) gives dot 0 and takes the horizontal
                    // type; (1,0,1)/√2 gives 0.707 and takes the brace type.
                    bool level0 = System.Math.Abs(line.Direction.Normalize().DotProduct(up)) < Tolerance;
                    BraceUpdater.PlaceBrace(doc, _frame, _frameHost.UniqueId, level, item, line, level0 ? horizontalSymbol : braceSymbol);
                }
            }
        }

        private FamilySymbol GetSymbol(Document doc, CommonTypeInfoBase type)
        {
            if (type == null)
            {
                return _defaultSymbol;
            }
            // Refreshes IsTypeFoundInCurrentProject before it is read; a found element that is not
            // a FamilySymbol also falls back to the default.
            type.UpdateTypeInfo(doc);
            return (type.IsTypeFoundInCurrentProject ? doc.GetElement(type.TypeUID) as FamilySymbol : null) ?? _defaultSymbol;
        }
    }
}
