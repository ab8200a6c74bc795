/*
 * Keeps a local, disguised record of the purchase, spread over PlayerPrefs entries named after the
 * FakeSetting enum. Encode picks a random seed and an iteration count and derives a numeric key
 * from them. It then shuffles a key order and stores each setting as a running sum of powers of
 * the key digits, saving the seed, iteration and order alongside. Validate rebuilds the key from
 * the saved seed and iteration and recomputes the same sums, returning true only if each stored
 * value matches. Both sides depend on System.Random producing the same sequence for the same seed.
 */
using System;
using UnityEngine;

using Brisatec.Tools;

namespace Brisatec.IAP
{
    public static class SettingsValidationManager
    { 
        const string SEED_SETTING_NAME          = "Seed";
        const string ITERATION_SETTING_NAME     = "Iteration";
        const string KEY_ORDER_SETTING_NAME     = "KeyOrder";

        public static void Encode()
        {
            Debug.Log("Encoding...");

            // The enum's member count sets how many digits the key and the key order have.
            int settingCount = Enum.GetNames(typeof(FakeSetting)).Length;

            System.Random systemRandomNonReproducible = new System.Random();
            int seed = systemRandomNonReproducible.Next();
            Debug.Log("Seed set...");

            System.Random systemRandomReproducible = new System.Random(seed);
            // Iteration is the first draw of a Random seeded with seed, in 0..999, and it sets how
            // many draws GenerateKey makes.
            int iteration = systemRandomReproducible.Next(0, 1000);
            Debug.Log("Iteration set...");

            PlayerPrefs.SetInt(SEED_SETTING_NAME, seed);
            PlayerPrefs.SetInt(ITERATION_SETTING_NAME, iteration);

            int key = GenerateKey(seed, settingCount, iteration);

            int keyOrder = GenerateKeyOrder(settingCount);
            PlayerPrefs.SetInt(KEY_ORDER_SETTING_NAME, keyOrder);

            GenerateSettingsValues(key, keyOrder);

            Debug.Log("Encoding complete.");
        }

        public static bool Validate()
        {
            // Initial check for seed, iteration, and keyOrder or return false.
            if (!PlayerPrefs.HasKey(SEED_SETTING_NAME) || !PlayerPrefs.HasKey(ITERATION_SETTING_NAME) || !PlayerPrefs.HasKey(KEY_ORDER_SETTING_NAME))
            {
                Debug.Log("Seed, iteration, or key order not found.");
                return false;
            }

            int seed = PlayerPrefs.GetInt(SEED_SETTING_NAME);
            int iteration = PlayerPrefs.GetInt(ITERATION_SETTING_NAME);
            int keyOrder = PlayerPrefs.GetInt(KEY_ORDER_SETTING_NAME);  // This should always have >= 1 as its value.

            if (keyOrder < 1)
            {
                Debug.Log("Key order is invalid.");
                return false;
            }

            int settingCount = Enum.GetNames(typeof(FakeSetting)).Length;

            int key = GenerateKey(seed, settingCount, iteration);

            return ValidateSettingsValues(key, keyOrder);
        }

        /// <summary>
        /// Draws iteration numbers from a Random seeded with seed, keeps the last draw, then turns
        /// every 0 digit into 1. With digitCount 3 the range is 100 to 998, because Next excludes
        /// its upper bound 999, and a draw of 405 becomes 415. With iteration 0 no draw happens, so
        /// the key 0 becomes 1. Since no digit is 0, each digit adds at least 1 to its setting's
        /// sum.
        /// </summary>
        static int GenerateKey(int seed, int digitCount, int iteration)
        {
            Debug.Log("Generating key...");
            int key = 0;

            // Declaring the nearest match for minValue and maxValue for 'digitCount' digits.
            int minKeyValue = 0, maxKeyValue = 0;

            minKeyValue = (int)Mathf.Pow(10, digitCount - 1);
            Debug.LogFormat("minKeyValue set to {0}...", minKeyValue);

            int maxKeyValue1 = 0;
            for (int i = 0; i < digitCount; i++)
            {
                maxKeyValue1 = 9 * (int)Mathf.Pow(10, i);   // Create a digit series of the integer 999 (1 -> 9, 10 -> 99, 100 -> 999, 1000 -> 9999, etc.)
                maxKeyValue += maxKeyValue1;
            }
            Debug.LogFormat("maxKeyValue set to {0}...", maxKeyValue);

            System.Random regeneration = new System.Random(seed);
            for (int i = 0; i < iteration; i++)
            {
                key = regeneration.Next(minKeyValue, maxKeyValue);
            }
            Debug.Log("Key set...");

            string regenerationString = key.ToString();
            regenerationString = regenerationString.Replace('0', '1');
            key = int.Parse(regenerationString);
            Debug.Log("Replacing zeroes with ones in key...");
            Debug.Log("Key set...");

            return key;
        }

        /// <summary>
        /// Builds a number whose digits are the shuffled values 1..digitCount, with array index i
        /// giving the 10^i place. With digitCount 3 and a shuffle of {2, 3, 1}, keyOrder is 2 + 30
        /// + 100 = 132. The result is always at least 1, which Validate relies on.
        /// </summary>
        static int GenerateKeyOrder(int digitCount)
        {
            Debug.Log("Generating key order...");

            int keyOrder = 0;

            int[] mappedKeyOrder = new int[digitCount];
            for (int i = 0; i < digitCount; i++)
            {
                mappedKeyOrder[i] = i + 1;
            }

            mappedKeyOrder = Utility.ShuffleArray(mappedKeyOrder);

            for (int i = 0; i < mappedKeyOrder.Length; i++)
            {
                keyOrder += (mappedKeyOrder[i] * (int)Mathf.Pow(10, i));
            }

            return keyOrder;
        }

        /// <summary>
        /// Setting i uses the key digit found where the key order holds i+1. It stores the previous
        /// setting's stored value plus digit^(digit % 5 + 1), so settings must be written in enum
        /// order. For example, digits 3 then 6 give 3^4 = 81, then 81 + 6^2 = 117.
        /// </summary>
        static void GenerateSettingsValues(int key, int keyOrder)
        {
            Debug.Log("Generating settings' values...");

            int[] keyIntArray = Utility.GetIntArray(key);
            int[] keyOrderIntArray = Utility.GetIntArray(keyOrder);

            string[] settingNames = Enum.GetNames(typeof(FakeSetting));
            for (int i = 0; i < settingNames.Length; i++)
            {
                int prevValue = 0;
                int digit = keyIntArray[Array.IndexOf(keyOrderIntArray, (i + 1))];

                if (i > 0)
                {
                    prevValue = PlayerPrefs.GetInt(settingNames[(i - 1)]);
                }

                prevValue += (int) Mathf.Pow(digit, digit % 5 + 1);

                PlayerPrefs.SetInt(settingNames[i], prevValue);
            }
            // Flushes the new values to disk now instead of waiting for a normal quit.
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Mirrors GenerateSettingsValues. Each expected value is built from the previous setting's
        /// stored value, so every entry is checked against its stored predecessor. A missing entry
        /// or the first mismatch returns false.
        /// </summary>
        static bool ValidateSettingsValues(int key, int keyOrder)
        {
            int[] keyIntArray = Utility.GetIntArray(key);
            int[] keyOrderIntArray = Utility.GetIntArray(keyOrder);

            string[] settingNames = Enum.GetNames(typeof(FakeSetting));

            // A length mismatch happens, for instance, after FakeSetting changes size: the key is
            // rebuilt with the current member count, while the order was saved with the old one.
            if (keyIntArray.Length != keyOrderIntArray.Length)
            {
                Debug.LogFormat("Key and key order digit count mismatch.");
                return false;
            }

            for (int i = 0; i < settingNames.Length; i++)
            {
                if (!PlayerPrefs.HasKey(settingNames[i]))
                {
                    Debug.LogFormat("{0} setting not found.", settingNames[i]);

                    return false;
                }

                int digit = keyIntArray[Array.IndexOf(keyOrderIntArray, (i + 1))];
                int prevValue = 0;

                if (i > 0)
                {
                    prevValue = PlayerPrefs.GetInt(settingNames[(i - 1)]);
                }

                prevValue += (int) Mathf.Pow(digit, digit % 5 + 1);

                if (PlayerPrefs.GetInt(settingNames[i]) != prevValue)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
