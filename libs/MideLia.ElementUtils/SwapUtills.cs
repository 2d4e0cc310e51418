namespace MideLia.ElementUtils
{
    /// <summary>Swapping two variables.</summary>
    public static class SwapUtills
    {
        public static void Swap<T>(ref T first, ref T second)
        {
            var temp = first;
            first = second;
            second = temp;
        }
    }
}
