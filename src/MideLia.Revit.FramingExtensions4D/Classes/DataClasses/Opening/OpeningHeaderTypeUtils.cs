using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Frame;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// Reads the make-up of a header type from its code (the Description, e.g. "1H2VS1H3Z"): groups
    /// of members laid flat (H, stacked, counted in the Y direction) and standing on edge (V, side
    /// by side, counted in the X direction, with their place: S sided, E exterior, I interior,
    /// C centre), read in order, and the Z part. The first and second H groups and the first and
    /// second V groups are told apart by their order.
    /// </summary>
    public static class OpeningHeaderTypeUtils
    {
        private static readonly Regex GroupRegex = new Regex(@"(\d+)([HV])([SEIC]?)", RegexOptions.Compiled);

        private struct Group
        {
            public int Count;
            public bool IsVertical;
            public char Side;
        }

        /// <summary>
        /// All header types, in the order of the enum.
        /// </summary>
        public static IEnumerable<OpeningHeaderType> GetOpeningHeaderTypes()
        {
            return Enum.GetValues(typeof(OpeningHeaderType)).Cast<OpeningHeaderType>();
        }

        /// <summary>
        /// The code shown in lists (the Description), or the member name when there is none.
        /// </summary>
        public static string GetDescription(OpeningHeaderType headerType)
        {
            var name = Enum.GetName(typeof(OpeningHeaderType), headerType);
            if (name == null)
            {
                return headerType.ToString();
            }
            var field = typeof(OpeningHeaderType).GetField(name);
            var attribute = field?.GetCustomAttribute<DescriptionAttribute>();
            return attribute?.Description ?? name;
        }

        /// <summary>
        /// The code shown in lists for a sill type (the Description), or the member name.
        /// </summary>
        public static string GetDescription(OpeningSillType sillType)
        {
            var name = Enum.GetName(typeof(OpeningSillType), sillType);
            if (name == null)
            {
                return sillType.ToString();
            }
            var attribute = typeof(OpeningSillType).GetField(name)?.GetCustomAttribute<DescriptionAttribute>();
            return attribute?.Description ?? name;
        }

        /// <summary>
        /// The name shown in lists for a cripple type (the Description), or the member name.
        /// </summary>
        public static string GetDescription(CrippleType crippleType)
        {
            var name = Enum.GetName(typeof(CrippleType), crippleType);
            if (name == null)
            {
                return crippleType.ToString();
            }
            var attribute = typeof(CrippleType).GetField(name)?.GetCustomAttribute<DescriptionAttribute>();
            return attribute?.Description ?? name;
        }

        /// <summary>
        /// Whether the header type may be chosen for the stud kind: the header takes every type;
        /// the top support header takes neither the custom type nor the gap-filling ones.
        /// </summary>
        public static bool IsConfigurationAllowed(OpeningHeaderType headerType, StudType studType)
        {
            if (studType == StudType.TopSupportHeaderStud)
            {
                return headerType != OpeningHeaderType.CustomHeaderType
                       && !Enum.GetName(typeof(OpeningHeaderType), headerType).EndsWith("Special", StringComparison.Ordinal);
            }
            return true;
        }

        /// <summary>
        /// How many members the header type lays, over all its groups (0 for the custom type,
        /// whose members its custom connection gives).
        /// </summary>
        public static int GetMemberCount(OpeningHeaderType headerType)
        {
            return GetGroups(headerType).Sum(x => x.Count);
        }

        /// <summary>
        /// The count of the first group of members standing on edge, and their place.
        /// </summary>
        public static int GetCountAndSindeInXDirectionFirst(OpeningHeaderType headerType, out FrameSide side)
        {
            return GetX(headerType, 0, out side);
        }

        public static int GetCountAndSindeInXDirectionSecond(OpeningHeaderType headerType, out FrameSide side)
        {
            return GetX(headerType, 1, out side);
        }

        /// <summary>
        /// The count of the first group of members laid flat.
        /// </summary>
        public static int GetCountInYDirectionFirst(OpeningHeaderType headerType)
        {
            return GetY(headerType, 0);
        }

        public static int GetCountInYDirectionSecond(OpeningHeaderType headerType)
        {
            return GetY(headerType, 1);
        }

        private static int GetX(OpeningHeaderType headerType, int order, out FrameSide side)
        {
            var group = GetGroups(headerType).Where(x => x.IsVertical).Skip(order).FirstOrDefault();
            side = ToFrameSide(group.Side);
            return group.Count;
        }

        private static int GetY(OpeningHeaderType headerType, int order)
        {
            return GetGroups(headerType).Where(x => !x.IsVertical).Skip(order).FirstOrDefault().Count;
        }

        private static List<Group> GetGroups(OpeningHeaderType headerType)
        {
            var result = new List<Group>();
            if (headerType == OpeningHeaderType.CustomHeaderType)
            {
                return result;
            }
            var code = GetDescription(headerType);
            var zIndex = code.IndexOf('Z');
            if (zIndex >= 0)
            {
                // The digit just before Z belongs to the Z part, not to a group.
                var end = zIndex;
                while (end > 0 && char.IsDigit(code[end - 1]))
                {
                    end--;
                }
                code = code.Substring(0, end);
            }
            foreach (Match match in GroupRegex.Matches(code))
            {
                result.Add(new Group
                {
                    Count = int.Parse(match.Groups[1].Value),
                    IsVertical = match.Groups[2].Value == "V",
                    Side = match.Groups[3].Value.Length > 0 ? match.Groups[3].Value[0] : ' '
                });
            }
            return result;
        }

        private static FrameSide ToFrameSide(char side)
        {
            switch (side)
            {
                case 'S':
                    return FrameSide.Sided;
                case 'E':
                    return FrameSide.Right;
                case 'I':
                    return FrameSide.Left;
                case 'C':
                    return FrameSide.Center;
                default:
                    return FrameSide.Undefined;
            }
        }
    }
}
