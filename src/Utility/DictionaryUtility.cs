using System.Collections.Generic;

namespace Sellaro.QfPay.Utility
{
    public static class DictionaryUtility
    {
        /// <summary>
        /// Null, empty or whitespace values are skipped, and an existing key is overwritten.
        /// </summary>
        public static void AddIfNotEmpty(this IDictionary<string, string> dict, string key, string value)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                dict[key] = value;
            }
        }

        /// <summary>
        /// Only a null array is skipped; an empty array is stored as "".
        /// </summary>
        public static void AddIfNotEmpty(this IDictionary<string, string> dict, string key, string[] value)
        {
            if (value != null)
            {
                dict[key] = string.Join(",", value);
            }
        }
    }
}
