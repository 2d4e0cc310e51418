using System.Collections.Generic;
using System.Linq;
using MideLia.CollectionExtensions;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Measure.Combination;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Factories
{
	/// <summary>
	/// Класс предназначен для решения вопросов по необходимости соединения двух измерений в одно в том случае, когда двумя подходящими вкладками настроек отображения осцениваются схожие элементы конструкции.
	/// Проверяем все вкладки одного правила и смотрим, сколько вкладок имеют отметку JoinDimensionsBetweenMeasureDetailsTabs по умолчанию из настроек
	/// программы: если их больше 1 - значит, объединение делается в данном правиле и все, что полученно из этой вкладки помечается в результирующей
	/// коллекции с единиственным параметром - UID этого правила. Дополнительно в нескольких свойствах классы проставляется: было объединение или нет,
	/// чтобы формировать измерения отдельные от штандартных, созданных по сечению.
	/// </summary>
	public class JoinSameRuleDifferentTabs
	{
		private readonly ElementMeasurerGeneric _helper;
		private readonly List<MeasurementInfo> joinedToRemoveFromAll = new List<MeasurementInfo>();

		public JoinSameRuleDifferentTabs(ElementMeasurerGeneric helper)
		{
			_helper = helper;
		}

		public void Join(SystemMeasurementInfo systemMeasure)
		{
			try
			{
				// Only infos tagged by RuleInterTabJoinDimensionLines take part; they are grouped
				// per rule so that tabs of different rules never merge.
				systemMeasure.MeasureInfos.
					Where(info => (info.JoinBetweenSameRuleTabsInfo != null)).
					GroupBy(info => info.JoinBetweenSameRuleTabsInfo.RuleUid, info => info).
					ForEachExt
					(
						ruleGroup =>
						{
							var sameRuleDifferentTabsVerticalDimensions = new List<MeasurementInfo>();
							var sameRuleDifferentTabsHorizontalDimensions = new List<MeasurementInfo>();

							foreach (var measurementInfo in ruleGroup)
							{
								// Direction comes from the first measurement that has segments;
								// infos with none, or that are neither vertical nor horizontal,
								// are not joined.
								var firstMeasure = measurementInfo.Measurements.FirstOrDefault(m => m.TotalSegements > 0);

								if (firstMeasure != null)
								{
									if (_helper.IsVertical(firstMeasure.OrderDirection))
									{
										sameRuleDifferentTabsVerticalDimensions.Add(measurementInfo);
									}
									else if (_helper.IsHorizontal(firstMeasure.OrderDirection))
									{
										sameRuleDifferentTabsHorizontalDimensions.Add(measurementInfo);
									}
								}
							}

							// Vertical and horizontal lines are merged separately so that one line
							// never mixes both directions.
							Join(sameRuleDifferentTabsVerticalDimensions);
							Join(sameRuleDifferentTabsHorizontalDimensions);
						}
					);

				// Absorbed infos are removed only after all groups are done, so the grouped
				// enumeration is never changed while it runs.
				RemoveJoined(systemMeasure);
			}
			catch
			{
				//ignored
			}
		}

		private void RemoveJoined(SystemMeasurementInfo systemMeasure)
		{
			try
			{
				// The list is never cleared, so one instance reused for a second Join removes
				// earlier entries again.
				foreach (MeasurementInfo measurementInfo in joinedToRemoveFromAll)
				{
					systemMeasure.MeasureInfos.Remove(measurementInfo);
				}
			}
			catch
			{
				//ignored
			}
		}

		/// <summary>
		/// Merges all non-priority infos into the first one with priority "0"; this needs at least
		/// two infos and a "0" entry.
		/// </summary>
		private void Join(List<MeasurementInfo> sameRuleDifferentTabsVerticalDimensions)
		{
			try
			{
				if (sameRuleDifferentTabsVerticalDimensions.Count > 1)
				{
					var priority = sameRuleDifferentTabsVerticalDimensions.FirstOrDefault(x => (x.JoinBetweenSameRuleTabsInfo.Priority == "0"));
					if (priority != null)
					{
						sameRuleDifferentTabsVerticalDimensions.
							Where(x => (x.JoinBetweenSameRuleTabsInfo.Priority != "0")).
							ForEachExt
							(
								x =>
								{
									priority.Measurables.AddRange(x.Measurables);
									priority.Measurements.AddRange(x.Measurements);
									priority.JoinMeasuresBetweenSameRuleDifferentTabs = true;
									// The absorbed info is only recorded here; RemoveJoined takes
									// it out of the system list later.
									joinedToRemoveFromAll.Add(x);
								}
							);

						// Stays false when every info had priority "0", so nothing is re-joined.
						if (priority.JoinMeasuresBetweenSameRuleDifferentTabs)
						{
							var sameRuleDifferentTabsJoiner = new MeasurementsJoiner();
							sameRuleDifferentTabsJoiner.AddGroup(priority.Measurements);
							// The merged measurements are run through MeasurementsJoiner so that
							// the pieces from several tabs become one combined set.
							priority.Measurements = sameRuleDifferentTabsJoiner.GetJoined().ToList();
						}
					}
				}
			}
			catch
			{
				//ignored
			}
		}
	}
}
