/*
 * Draws a join preview on `canvas` using one drawing strategy chosen from JoinType and the
 * DataContext's reinforcement flag. Redraws happen when JoinType changes, when DataContext
 * changes, and when the context's Items collection raises CollectionChanged or PropertyChanged.
 * Each redraw builds a new strategy object. Drawing exceptions are ignored, leaving the canvas as
 * it was.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.DrawStrategies;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Specialized;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.FramingJoins;
using JoinTypes = MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using MideLia.Revit.WPFStyles.EventsHandlers;

namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.UserControls
{
    public partial class PreviewJoins : UserControl
    {
        /// <summary>
        /// The default is an L join whose wood-tool flag is read once, when the type's static
        /// fields are initialized. A new join type redraws the preview.
        /// </summary>
        public static readonly DependencyProperty JoinTypeProperty = DependencyProperty.Register("JoinType", typeof(CustomJoinTypeIdentity), typeof(PreviewJoins),
                                                                                                 new PropertyMetadata(new CustomJoinTypeIdentity(JoinTypes.WallJoinType.L, GLOBAL_STATE.IsWoodTool()),
                                                                                                     OnJoinTypeChanged));
        /// <summary>
        /// Wrapper for JoinTypeProperty; setting a different value runs OnJoinTypeChanged and
        /// redraws.
        /// </summary>
        public CustomJoinTypeIdentity JoinType
        {
            get { return (CustomJoinTypeIdentity) GetValue(JoinTypeProperty); }
            set { SetValue(JoinTypeProperty, value); }
        }

        public PreviewJoins()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The order of the checks decides the strategy: noggings first unless they draw like
        /// studs, then plates, custom headers/sills, the reinforcement environment, and finally
        /// wall-end joins. A nogging that draws like a stud falls through to the later checks and
        /// ends at wall-end joins unless one of them matches.
        /// </summary>
        private void CustomJoinChanged()
        {
            if (JoinType.IsNogging() && !JoinType.DrawLikeStud())
            {
                new CustomJoinNoggings(canvas).CustomJoinChanged(DataContext as CustomJoinVm, JoinType);
            }
            else if (JoinType.IsPlate())
            {
                new CustomJoinPlates(canvas).CustomJoinChanged(DataContext as CustomJoinVm, JoinType);
            }
            else if (JoinType.IsCustomHeadersSills())
            {
                new CustomJoinHeaders(canvas).CustomJoinChanged(DataContext as CustomJoinVm, JoinType);
            }
            else if (IsWallReinfocementJoin())
            {
                new CustomJoinReinforcement(canvas).CustomJoinChanged(DataContext as CustomJoinVm, JoinType);
            }
            else
            {
                new CustomJoinWallEndJoins(canvas).CustomJoinChanged(DataContext as CustomJoinVm, JoinType);
            }
        }

        /// <summary>
        /// Runs on the property's thread whenever JoinType changes; exceptions from any strategy
        /// are discarded.
        /// </summary>
        private static void OnJoinTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                ((PreviewJoins)d).CustomJoinChanged();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Throws when DataContext is not a CustomJoinVm; callers catch that, so no redraw occurs.
        /// </summary>
        private bool IsWallReinfocementJoin()
        {
            return (DataContext as CustomJoinVm).IsWallReinforcementEnviroment;

        }
        /// <summary>
        /// Handlers are weak wrappers whose cleanup lambdas detach them from this same customJoin's
        /// Items. The redraw runs even when the new context is not a CustomJoinVm.
        /// </summary>
        private void PreviewJoins_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                var customJoin = DataContext as CustomJoinVm;

                if (customJoin != null)
                {
                    customJoin.Items.CollectionChanged += EventHandlerUtils.MakeWeakSpecial<NotifyCollectionChangedEventHandler>(
                        CollectionChanged, (h) => customJoin.Items.CollectionChanged -= CollectionChanged);

                    customJoin.Items.PropertyChanged += EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(
                        PropertyChanged, (h) => customJoin.Items.PropertyChanged -= PropertyChanged);
                }

                CustomJoinChanged();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Private handler named like the interface event; every Items property change triggers a
        /// full redraw.
        /// </summary>
        private void PropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            CustomJoinChanged();
        }
        /// <summary>
        /// Any add, remove or reset in Items triggers a full redraw.
        /// </summary>
        private void CollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            CustomJoinChanged();
        }
    }
}
