/*
 * Provides extension methods that find RuleParameterExtended items by name in an
 * ObservableCollectionEx, including items nested in a RuleParameterGroup or in either column of a
 * RuleParametersTwoColumnsGroup, and then read or set properties on the matches. FindParameter is
 * the central exact-name search. The setters, GetValueStringForParameter and the Update readers
 * all go through it, so they share its depth-first order and its null result when nothing is
 * found. The StartingWith and Containing variants collect every match into a list instead of
 * stopping at the first one. Readers return the caller's default when nothing is found, and
 * setters do nothing.
 */
using System.Collections.Generic;
using System.Linq;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Forms.RP
{
    public static class ObservableCollectionExOfRuleParameterExtendedExtensions
    {
        /// <summary>
        /// This uses FindParameter, so a nested match is updated as well; an unknown name or a null
        /// collection changes nothing, and the three setters that follow work the same way.
        /// </summary>
        public static void SetValueStringForParameter(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, string valueString)
        {
            var parameter = parameters.FindParameter(name);
            if (parameter != null)
                parameter.ValueString = valueString;
        }

        public static void SetReadOnlyForParameter(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, bool readOnly)
        {
            var parameter = parameters.FindParameter(name);
            if (parameter != null)
                parameter.ReadOnly = readOnly;
        }

        public static void SetVisibilityForParameter(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, bool isVisible)
        {
            var parameter = parameters.FindParameter(name);
            if (parameter != null)
                parameter.IsVisible = isVisible;
        }

        public static void SetCaptionForParameter(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, string caption)
        {
            var parameter = parameters.FindParameter(name);
            if (parameter != null)
                parameter.Caption = caption;
        }

        /// <summary>
        /// This affects every match FindParameterStartingWith returns; when the list is empty,
        /// nothing changes.
        /// </summary>
        public static void SetVisibilityForParametersStartingWith(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, bool isVisible)
        {
            parameters.FindParameterStartingWith(name).ForEach(rp => rp.IsVisible = isVisible);
        }

        /// <summary>
        /// This is the same as the prefix version, but the name may appear anywhere, using the
        /// ordinal comparison of string.Contains.
        /// </summary>
        public static void SetVisibilityForParametersContaining(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, bool isVisible)
        {
            parameters.FindParameterContaining(name).ForEach(rp => rp.IsVisible = isVisible);
        }

        /// <summary>
        /// It returns string.Empty rather than null when no parameter has the name, so a missing
        /// parameter cannot be told apart from an empty value by the result alone.
        /// </summary>
        public static string GetValueStringForParameter(this ObservableCollectionEx<RuleParameterExtended> parameters, string name)
        {
            var parameter = parameters.FindParameter(name);
            return parameter != null ? parameter.ValueString : string.Empty;
        }

        /// <summary>
        /// Depth-first search that returns the first item, in collection order, whose Name equals
        /// name exactly (ordinal, case-sensitive). Before moving to the next item it searches the
        /// current item's group parameters, then ColumnOne, then ColumnTwo, then any collection
        /// held in ValueObject. For [A, G{B}], searching "B" checks A, then G's own name, then G's
        /// children, and returns B. A null or whitespace search name never matches because of the
        /// IsNullOrWhiteSpace guard.
        /// </summary>
        public static RuleParameterExtended FindParameter(this ObservableCollectionEx<RuleParameterExtended> parameters, string name)
        {
            if (parameters != null)
                for (int i = 0; i < parameters.Count; i++)
                {
                    if (parameters[i] != null)
                    {
                        if (!string.IsNullOrWhiteSpace(parameters[i].Name) && parameters[i].Name == name)
                            return parameters[i];

                        // The as-casts give null for other types, so each nested search runs only
                        // for its own group type.
                        RuleParameterGroup @group = parameters[i] as RuleParameterGroup;
                        RuleParameterExtended rp = @group != null ? FindParameter(@group.GroupParameters, name) : null;
                        if (rp != null)
                            return rp;

                        RuleParametersTwoColumnsGroup group2 = parameters[i] as RuleParametersTwoColumnsGroup;
                        // The ?. operators skip a missing group or column, and a null
                        // GroupParameters is tolerated because FindParameter itself returns null
                        // for a null collection.
                        rp = group2?.ColumnOne?.GroupParameters.FindParameter(name);
                        if (rp != null)
                            return rp;
                        rp = group2?.ColumnTwo?.GroupParameters.FindParameter(name);
                        if (rp != null)
                            return rp;

                        // Items whose value is itself a parameter collection are searched as well;
                        // the index and list searches below do not do this.
                        if (parameters[i].ValueObject is ObservableCollectionEx<RuleParameterExtended>)
                        {
                            rp = FindParameter(parameters[i].ValueObject as ObservableCollectionEx<RuleParameterExtended>, name);
                            if (rp != null)
                                return rp;
                        }
                    }
                }
            return null;
        }

        /// <summary>
        /// It returns the top-level index of the item that has the name or contains it in its group
        /// or columns, so a nested match gives its parent's index; for [A, G{B}], "B" gives 1. It
        /// returns -1 when nothing is found or parameters is null, and unlike FindParameter it does
        /// not look into ValueObject at this level.
        /// </summary>
        public static int GetIndexOfParameter(this ObservableCollectionEx<RuleParameterExtended> parameters, string name)
        {
            if (parameters != null)
                for (int i = 0; i < parameters.Count; i++)
                {
                    if (parameters[i] != null)
                    {
                        if (!string.IsNullOrWhiteSpace(parameters[i].Name) && parameters[i].Name == name)
                            return i;

                        RuleParameterGroup @group = parameters[i] as RuleParameterGroup;
                        RuleParameterExtended rp = @group != null ? FindParameter(@group.GroupParameters, name) : null;
                        if (rp != null)
                            return i;

                        RuleParametersTwoColumnsGroup group2 = parameters[i] as RuleParametersTwoColumnsGroup;
                        rp = group2?.ColumnOne?.GroupParameters.FindParameter(name);
                        if (rp != null)
                            return i;
                        rp = group2?.ColumnTwo?.GroupParameters.FindParameter(name);
                        if (rp != null)
                            return i;
                    }
                }

            return -1;
        }

        /// <summary>
        /// It collects every match in depth-first order and always returns a list, which is empty
        /// when nothing matches. A group whose own Name starts with the prefix is added, and its
        /// children are still searched, so both can appear. StartsWith(string) uses a
        /// current-culture, case-sensitive comparison.
        /// </summary>
        public static List<RuleParameterExtended> FindParameterStartingWith(this ObservableCollectionEx<RuleParameterExtended> parameters, string name)
        {
            var res = new List<RuleParameterExtended>();
            if (parameters != null)
                for (int i = 0; i < parameters.Count; i++)
                {
                    if (parameters[i] != null)
                    {
                        if (!string.IsNullOrWhiteSpace(parameters[i].Name) && parameters[i].Name.StartsWith(name))
                            res.Add(parameters[i]);

                        RuleParameterGroup @group = parameters[i] as RuleParameterGroup;
                        List<RuleParameterExtended> list = @group?.GroupParameters.FindParameterStartingWith(name);
                        if (list != null)
                            res.AddRange(list);

                        RuleParametersTwoColumnsGroup group2 = parameters[i] as RuleParametersTwoColumnsGroup;
                        list = group2?.ColumnOne?.GroupParameters.FindParameterStartingWith(name);
                        if (list != null)
                            res.AddRange(list);
                        list = group2?.ColumnTwo?.GroupParameters.FindParameterStartingWith(name);
                        if (list != null)
                            res.AddRange(list);
                    }
                }
            return res;
        }

        /// <summary>
        /// The whole tree is searched first, then the first entry of that list is returned, or
        /// null.
        /// </summary>
        public static RuleParameterExtended FindParameterStartingWithFirst(this ObservableCollectionEx<RuleParameterExtended> parameters, string name)
        {
            var list = parameters.FindParameterStartingWith(name);
            if (list.Any())
                return list.First();
            return null;
        }

        /// <summary>
        /// This is like FindParameterStartingWithFirst but uses Contains matching; FirstOrDefault
        /// gives null for an empty list.
        /// </summary>
        public static RuleParameterExtended FindParameterContainingFirst(this ObservableCollectionEx<RuleParameterExtended> parameters, string name)
        {
            var list = parameters.FindParameterContaining(name);
            return list.FirstOrDefault();
        }

        /// <summary>
        /// This mirrors FindParameterStartingWith using string.Contains, which is ordinal and
        /// case-sensitive, and like it does not descend into ValueObject collections.
        /// </summary>
        public static List<RuleParameterExtended> FindParameterContaining(this ObservableCollectionEx<RuleParameterExtended> parameters, string name)
        {
            var res = new List<RuleParameterExtended>();
            if (parameters != null)
                for (int i = 0; i < parameters.Count; i++)
                {
                    if (parameters[i] != null)
                    {
                        if (!string.IsNullOrWhiteSpace(parameters[i].Name) && parameters[i].Name.Contains(name))
                            res.Add(parameters[i]);

                        RuleParameterGroup @group = parameters[i] as RuleParameterGroup;
                        List<RuleParameterExtended> list = @group?.GroupParameters.FindParameterContaining(name);
                        if (list != null)
                            res.AddRange(list);

                        RuleParametersTwoColumnsGroup group2 = parameters[i] as RuleParametersTwoColumnsGroup;
                        list = group2?.ColumnOne?.GroupParameters.FindParameterContaining(name);
                        if (list != null)
                            res.AddRange(list);
                        list = group2?.ColumnTwo?.GroupParameters.FindParameterContaining(name);
                        if (list != null)
                            res.AddRange(list);
                    }
                }
            return res;
        }

        /// <summary>
        /// defaulValue is returned only when the collection is null or the name is not found; a
        /// found value comes from GetValueBoolean, which is not given the default.
        /// </summary>
        public static bool UpdateBoolean(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, bool defaulValue)
        {
            var rp = parameters?.FindParameter(name);
            return rp != null ? rp.GetValueBoolean() : defaulValue;
        }

        /// <summary>
        /// Unlike UpdateBoolean, the default is also passed on to GetValueInteger.
        /// </summary>
        public static int UpdateInt(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, int defaultValue)
        {
            var rp = parameters?.FindParameter(name);
            return rp != null ? rp.GetValueInteger(defaultValue) : defaultValue;
        }

        /// <summary>
        /// It passes doc, UT_Length and the default to GetValueDoubleFromDoubleOfFractional for the
        /// conversion, and UpdateDoubleAngle below does the same with UT_Angle.
        /// </summary>
        public static double UpdateDoubleLength(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, Autodesk.Revit.DB.Document doc, double defaultValue)
        {
            var rp = parameters?.FindParameter(name);
            return rp != null ? rp.GetValueDoubleFromDoubleOfFractional(doc, Autodesk.Revit.DB.UnitType.UT_Length, defaultValue) : defaultValue;
        }

        public static double UpdateDoubleAngle(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, Autodesk.Revit.DB.Document doc, double defaultValue)
        {
            var rp = parameters?.FindParameter(name);
            return rp != null ? rp.GetValueDoubleFromDoubleOfFractional(doc, Autodesk.Revit.DB.UnitType.UT_Angle, defaultValue) : defaultValue;
        }

        /// <summary>
        /// It returns defaulValue when T is not an enum, when the name is not found, or when
        /// Enum.Parse throws, since that exception is swallowed. Enum.Parse is case-sensitive and
        /// accepts member names, comma-separated flag names or numeric strings, so "Left" gives
        /// that member while "7" gives the value 7 even when no member has it.
        /// </summary>
        public static T UpdateEnum<T>(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, T defaulValue) where T : struct
        {
            if (typeof(T).IsEnum)
            {
                // There is no ?. here because FindParameter is an extension call that already
                // returns null for a null collection.
                var rp = parameters.FindParameter(name);
                if (rp != null)
                {
                    try
                    {
                        return (T)System.Enum.Parse(typeof(T), rp.GetValueString());
                    }
                    catch
                    {
                    }
                }
            }
            return defaulValue;
        }

        /// <summary>
        /// It returns the ValueString property directly, not GetValueString(), and uses
        /// defaultValue only when no parameter is found.
        /// </summary>
        public static string UpdateText(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, string defaultValue)
        {
            var rp = parameters?.FindParameter(name);
            return rp != null ? rp.ValueString : defaultValue;
        }
    }
}
