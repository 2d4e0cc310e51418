/*
 * Pushes a newly selected measure rule into a set of child view models whenever a
 * MeasureRuleChangeEvent is published through the Prism event aggregator. On each change it builds
 * one filtered, cached dimension-group repository and hands that same instance to the common
 * details view model and to each per-view-type details view model. The group filter depends on
 * whether the rule is point based. The subscription is made in the constructor, so it lasts for
 * the life of the view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MideLia.Common.Filtering.Interfaces;
using MideLia.Common.Model;
using MideLia.Repository.Repositories.Interfaces;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using MideLia.Revit.FramingDimensioning.DataAccess.DecoratingRepositories;
using MideLia.Revit.FramingDimensioning.DataAccess.Repositories;
using MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events;
using MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TextNotes;
using Autodesk.Revit.DB;
using Prism.Events;

namespace MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
	public class MeasureRuleViewModel : ViewModelBaseForDetails
	{
		private readonly IEventAggregator _eventAggregator;

		private readonly IGetRepositoryWithCategory<DisplayModel<HashSet<int>>> _dimensionGroupRepository;

		private readonly IGetRepositoryWithCategory<IFilterBy<Element, Parameter, Object>>
			_availableParameterFiltersRepository;

		/// <summary>
		/// Filter used for rules that are not point based; it is assigned in Initialize and
		/// captured when a rule changes.
		/// </summary>
		private Func<string, bool> _groupFilterForNotPointRules;

		/// <summary>
		/// Filter used for point-based rules; it accepts every group id.
		/// </summary>
		private Func<string, bool> _defaultGroupFilter;

		public MeasureRuleViewModel(CommonMeasureDetailsViewModel detailsViewModel,
			MainTextNoteSettingsViewModel textNoteSettingsViewModel, MeasureDetailsViewModel horizontalViewModel,
			MeasureDetailsViewModel verticalViewModel, MeasureDetailsViewModel sectionViewModel,
			MeasureDetailsViewModel diagonalViewModel,
			IGetRepositoryWithCategory<DisplayModel<HashSet<int>>> dimensionGroupRepository,
			IGetRepositoryWithCategory<IFilterBy<Element, Parameter, Object>> availableParameterFiltersRepository,
			IEventAggregator eventAggregator)
		{
			CommonDetailsViewModel = detailsViewModel;
			TextNoteSettingsViewModel = textNoteSettingsViewModel;
			HorizontalViewModel = horizontalViewModel;
			VerticalViewModel = verticalViewModel;
			SectionViewModel = sectionViewModel;
			DiagonalViewModel = diagonalViewModel;

			_dimensionGroupRepository = dimensionGroupRepository;
			_availableParameterFiltersRepository = availableParameterFiltersRepository;
			_eventAggregator = eventAggregator;

			// Must run after _eventAggregator is assigned, because SubscribeEvents reads it.
			Initialize();
		}

		public CommonMeasureDetailsViewModel CommonDetailsViewModel { get; private set; }

		public MainTextNoteSettingsViewModel TextNoteSettingsViewModel { get; private set; }

		public MeasureDetailsViewModel HorizontalViewModel { get; private set; }

		public MeasureDetailsViewModel VerticalViewModel { get; private set; }

		public MeasureDetailsViewModel SectionViewModel { get; private set; }

		public MeasureDetailsViewModel DiagonalViewModel { get; private set; }

		private void ChangeMeasureRule(MeasureRuleWrapper rule)
		{
			// Point-based rules see all groups, while other rules exclude the groups with ids "3"
			// and "4".
			var groupFilter = rule.IsPointBased ? _defaultGroupFilter : _groupFilterForNotPointRules;

			// Converts each group model to a plain DisplayModel (id and name only) and keeps only
			// the ids the chosen filter accepts. The result is wrapped in a cache keyed by Id. A
			// new repository is built on every rule change, so a previous rule's filter is never
			// reused.
			IGetRepositoryWithCategory<DisplayModel> cachedGetRepositoryWithCategory =
				new CachedGetRepositoryWithCategory<DisplayModel>(
					new CastRepositoryWithCategory<DisplayModel<HashSet<int>>, DisplayModel>(
						_dimensionGroupRepository,
						m => new DisplayModel(m.Id, m.Name), m => groupFilter(m.Id)),
					i => i.Id);

			CommonDetailsViewModel.ChangeTotalMeasureDetails(rule, cachedGetRepositoryWithCategory,
				_availableParameterFiltersRepository);

			TextNoteSettingsViewModel.ConfigurationChanged(rule.GeneralTextNoteSettings);

			// A view type the rule has no details for is skipped, so that child view model keeps
			// whatever it showed before.
			ChangeMeasureDetails(rule, ElementViewType.Horizontal,
				md => HorizontalViewModel.ChangeMeasureDetails(rule, md, cachedGetRepositoryWithCategory));

			ChangeMeasureDetails(rule, ElementViewType.Vertical,
				md => VerticalViewModel.ChangeMeasureDetails(rule, md, cachedGetRepositoryWithCategory));

			ChangeMeasureDetails(rule, ElementViewType.Section,
				md => SectionViewModel.ChangeMeasureDetails(rule, md, cachedGetRepositoryWithCategory));

			ChangeMeasureDetails(rule, ElementViewType.Diagonal,
				md => DiagonalViewModel.ChangeMeasureDetails(rule, md, cachedGetRepositoryWithCategory));
		}

		private void ChangeMeasureDetails(MeasureRuleWrapper measureRule, ElementViewType viewType,
			Action<MeasureDetailsWrapper> changeAction)
		{
			// Only the first details entry matching the view type is used; any later duplicates
			// are ignored.
			var measureDetails = measureRule.MeasureDetails.FirstOrDefault(md => md.ViewType == viewType);

			if (measureDetails != null)
			{
				changeAction(measureDetails);
			}
		}

		private void Initialize()
		{
			SubscribeEvents();

			// The lambda below captures this set, so it lives as long as the filter.
			var ignoreGroups = new HashSet<String> {"3", "4"};

			_defaultGroupFilter = s => true;
			_groupFilterForNotPointRules = s => !ignoreGroups.Contains(s);
		}

		private void SubscribeEvents()
		{
			_eventAggregator.GetEvent<MeasureRuleChangeEvent>().Subscribe(ChangeMeasureRule);
		}
	}
}
