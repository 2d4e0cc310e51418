namespace MideLia.Utilities.GenericUtils
{
    public static class SwapUtills
    {
        /// <summary>
        /// Exchanges the values of a and b.
        /// </summary>
        public static void Swap<T>(ref T a, ref T b)
        {
            T temp = a;
            a = b;
            b = temp;
        }
    }
}
