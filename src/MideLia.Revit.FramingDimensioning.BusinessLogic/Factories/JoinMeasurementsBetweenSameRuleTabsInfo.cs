using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Factories
{
	/// <summary>
	/// Класс предназначен для хранения информации об измерении, в котором нужно кроме объединния всех измерений внутри вкладки правила, объединить измерения между вкладками
	/// правила с одинаковым UID, ведь BIM360 Dimensioning позволяет делать простановку и пользователями в одинаковых правилах в разных вкладках.
	/// </summary>
	public class JoinMeasurementsBetweenSameRuleTabsInfo
	{
		/// <summary>
		/// Проверяем все вкладки одного правила и смотрим, сколько вкладок имеют отметку JoinDimensionsBetweenMeasureDetailsTabs по умолчанию из настроек
		/// программы: если их больше 1 - значит, объединение делается в данном правиле и все, что полученно из этой вкладки помечается в результирующей
		/// коллекции с единиственным параметром - UID этого правила. Дополнительно в нескольких свойствах классы проставляется: было объединение или нет,
		/// чтобы формировать измерения отдельные от штандартных, созданных по сечению.
		/// </summary>
		public string RuleUid;
		/// <summary>
		/// Holds "0" for the tab whose measurements absorb the others and "5" for the tabs merged
		/// into it; the comparison is done on strings.
		/// </summary>
		public string Priority;

		public JoinMeasurementsBetweenSameRuleTabsInfo(string ruleUid, string priority)
		{
			RuleUid = ruleUid;
			Priority = priority;
		}
	}
}
