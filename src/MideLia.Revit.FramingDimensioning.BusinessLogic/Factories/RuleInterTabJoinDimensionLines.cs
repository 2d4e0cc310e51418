using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Measure.Combination;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Factories
{
	/// <summary>
	/// Класс предназначен для решения вопросов по необходимости соединения двух измерений в одно в том случае, когда двумя подходящими вкладками настроек отображения осцениваются схожие элементы конструкции.
	/// По полученному списку измерений необходимо понять, нужно ли объединять линии размеров для того, чтобы получилось привычное отображение взаимных линейный размеров в
	/// чертеже.
	/// </summary>
	public class RuleInterTabJoinDimensionLines
	{
		private MeasureRule _rule;

		public RuleInterTabJoinDimensionLines(MeasureRule rule)
		{
			_rule = rule;
		}

		/// <summary>
		/// Расширение класса для метода Create, которое задача - это определить необходимость объединения измерений, которые были собраны со схожих вкладок правил выставления размеров.
		/// </summary>
		public List<MeasurementInfo> JoinBetweenRuleTabs(List<MeasurementInfo> singleRuleAllTabsMeasurements)
		{
			try
			{
				// Tagging happens only when more than one tab of the rule has
				// JoinDimensionsBetweenMeasureDetailsTabs set; otherwise the list comes back
				// unchanged.
				if (_rule.MeasureDetails.Count(tab => (tab.JoinDimensionsBetweenMeasureDetailsTabs)) > 1)
				{
					// The first flagged tab's ViewType picks the priority measurements. Infos from
					// every other view type get "5", even if their tab is not flagged.
					var priorityTabToDefinePositionsOfDim =
						_rule.MeasureDetails.FirstOrDefault(tab => (tab.JoinDimensionsBetweenMeasureDetailsTabs)).ViewType;

					var priorityTabs = singleRuleAllTabsMeasurements.FindAll(x => (x.ElementPositionInView == priorityTabToDefinePositionsOfDim));
					var remainingTabs = singleRuleAllTabsMeasurements.FindAll(x => (x.ElementPositionInView != priorityTabToDefinePositionsOfDim));

					priorityTabs.ForEach
					(
						m =>
						{
							m.JoinBetweenSameRuleTabsInfo = new JoinMeasurementsBetweenSameRuleTabsInfo(_rule.ID.ToString(), "0");
						}
					);

					remainingTabs.ForEach
					(
						m =>
						{
							m.JoinBetweenSameRuleTabsInfo = new JoinMeasurementsBetweenSameRuleTabsInfo(_rule.ID.ToString(), "5");
						}
					);
				}
			}
			catch
			{
				//ignored
			}

			return singleRuleAllTabsMeasurements;
		}

		/// <summary>
		/// A "ByElement" side for the line's direction joins per side, otherwise everything is
		/// joined; UniqueFilterRule always runs last to remove duplicates.
		/// </summary>
		public IMeasurementJoinStrategy StandardJoinByDetails(MeasurementDetails details, Plane levelPlane, bool isVertical)
		{
			var measurementRulesForManualAdding = new List<IMeasurementJoinStrategy>();
			if (isVertical && details.VerticalDimensionSide == Model.Enumerations.HorizontalDirection.ByElement ||
				!isVertical && details.HorizontalDimensionSide == Model.Enumerations.VerticalDirection.ByElement
			)
			{
				measurementRulesForManualAdding.Add(new MeasurementJoinBySide());
			}
			else
			{
				measurementRulesForManualAdding.Add(new JoinAllMeasurementsRule());
			}

			measurementRulesForManualAdding.Add(new UniqueFilterRule());

			return new CompositeJoinRule(measurementRulesForManualAdding);
		}
	}
}
