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
    /// The item positions (JoinItemPossition) a join of the bound kind offers: the sides of a join
    /// only where the join has two sides (ridges with their higher and lower side, the trimmer
    /// shared by two joined openings, frame ends meeting another wall), Standard and Center
    /// elsewhere. The parameter is the list of all positions (all members of the enum when none is
    /// given).
    /// </summary>
    public class PositionByJoinTypeBindingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var all = parameter as IEnumerable<MultilangEnumerationExtension.EnumerationMember>
                      ?? (IEnumerable<MultilangEnumerationExtension.EnumerationMember>)new MultilangEnumerationExtension(typeof(JoinItemPossition)).ProvideValue(null);
            return GetValidXPositionTypes(value as CustomJoinTypeIdentity, all.ToList());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }

        public static List<MultilangEnumerationExtension.EnumerationMember> GetValidXPositionTypes(CustomJoinTypeIdentity identity,
            List<MultilangEnumerationExtension.EnumerationMember> all)
        {
            bool twoSided = identity != null
                            && (identity.IsFrameEndJoin || identity.IsRidgeLikeWithTwoPredefinedPositions() || identity.IsJoinedBottomTrimmer());
            return all.Where(x => twoSided || IsOneSided((JoinItemPossition)x.Value)).ToList();
        }

        private static bool IsOneSided(JoinItemPossition position)
        {
            return position == JoinItemPossition.Standart || position == JoinItemPossition.Center;
        }
    }
}
