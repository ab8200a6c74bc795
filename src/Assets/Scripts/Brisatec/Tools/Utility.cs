namespace Brisatec.Tools
{
    public static class Utility
    {
        static System.Random random = new System.Random();

        /// <summary>
        /// The decimal digits of value, most significant first (1234 -> {1, 2, 3, 4}).
        /// </summary>
        public static int[] GetIntArray(int value)
        {
            string digits = value.ToString();
            int[] intArray = new int[digits.Length];
            for (int i = 0; i < digits.Length; i++)
            {
                intArray[i] = digits[i] - '0';
            }
            return intArray;
        }

        /// <summary>
        /// Shuffles the array in place (Fisher-Yates) and returns it.
        /// </summary>
        public static int[] ShuffleArray(int[] array)
        {
            for (int i = array.Length - 1; i > 0; i--)
            {
                int j = random.Next(0, i + 1);
                int temp = array[i];
                array[i] = array[j];
                array[j] = temp;
            }
            return array;
        }
    }
}
