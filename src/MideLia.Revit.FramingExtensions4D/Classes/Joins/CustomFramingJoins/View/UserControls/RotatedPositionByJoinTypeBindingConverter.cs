using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.UserControls
{
    /// <summary>
    /// The depth positions (JoinItemRotatedPositionType) an item of a join offers: every item can
    /// stand at the external or internal face or the center; an item turned by 90 degrees can also
    /// stand outside a face or beside the center; positions named after the connected wall exist
    /// only at frame ends, where another wall meets. Bound values: the join identity and the item's
    /// Rotate90 flag.
    /// </summary>
    public class RotatedPositionByJoinTypeBindingConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var all = (IEnumerable<MultilangEnumerationExtension.EnumerationMember>)new MultilangEnumerationExtension(typeof(JoinItemRotatedPositionType)).ProvideValue(null);
            var identity = values != null && values.Length > 0 ? values[0] as CustomJoinTypeIdentity : null;
            bool rotate90 = values != null && values.Length > 1 && values[1] is bool rotated && rotated;
            return GetValidRotatedPositionTypes(identity, all.ToList(), rotate90);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }

        public static List<MultilangEnumerationExtension.EnumerationMember> GetValidRotatedPositionTypes(CustomJoinTypeIdentity identity,
            List<MultilangEnumerationExtension.EnumerationMember> all, bool rotate90)
        {
            bool frameEnd = identity != null && identity.IsFrameEndJoin;
            return all.Where(x => IsValid((JoinItemRotatedPositionType)x.Value, frameEnd, rotate90)).ToList();
        }

        private static bool IsValid(JoinItemRotatedPositionType position, bool frameEnd, bool rotate90)
        {
            switch (position)
            {
                case JoinItemRotatedPositionType.External:
                case JoinItemRotatedPositionType.Internal:
                case JoinItemRotatedPositionType.Center:
                    return true;
                case JoinItemRotatedPositionType.ExternalOutside:
                case JoinItemRotatedPositionType.InternalOutside:
                case JoinItemRotatedPositionType.CenterExternal:
                case JoinItemRotatedPositionType.CenterInternal:
                    return rotate90;
                default:
                    return frameEnd;
            }
        }
    }
}
