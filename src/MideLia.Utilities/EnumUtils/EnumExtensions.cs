using System;
using System.Collections.Generic;

namespace MideLia.Utilities.EnumUtils
{
    /// <summary>
    /// Helpers for [Flags] enums.
    /// </summary>
    public static class EnumExtensions
    {
        /// <summary>
        /// The single-bit values of T that are set in value, e.g. Left | Top gives Left and Top.
        /// </summary>
        public static IEnumerable<T> GetIndividualFlags<T>(this T value) where T : struct, IConvertible
        {
            var bits = Convert.ToUInt64(value);
            foreach (T flag in Enum.GetValues(typeof(T)))
            {
                var flagBits = Convert.ToUInt64(flag);
                if (flagBits != 0 && (flagBits & (flagBits - 1)) == 0 && (bits & flagBits) == flagBits)
                {
                    yield return flag;
                }
            }
        }

        /// <summary>
        /// Every bit of flag is set in value.
        /// </summary>
        public static bool Has<T>(this T value, T flag) where T : struct, IConvertible
        {
            var flagBits = Convert.ToUInt64(flag);
            return (Convert.ToUInt64(value) & flagBits) == flagBits;
        }
    }
}
