/*
 * Parses JSON text with System.Text.Json and recursively copies each element into plain values, so
 * callers never hold the disposable JsonDocument.
 */
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace CoinRush.Serialization
{
    /// <summary>
    /// Parses JSON into plain values: objects become Dictionary&lt;string, object&gt;, arrays
    /// List&lt;object&gt;, whole numbers long, other numbers double, plus string, bool and null.
    /// </summary>
    public static class Json
    {
        /// <summary>
        /// Returns null for text that is not valid JSON.
        /// </summary>
        public static object Deserialize(string json)
        {
            // JsonDocument.Parse throws ArgumentNullException for null, and the catch below does
            // not handle that exception.
            if (json == null)
                return null;

            try
            {
                // Convert must finish before disposal, because a JsonElement can no longer be used
                // once its document is disposed.
                using (JsonDocument document = JsonDocument.Parse(json))
                {
                    return Convert(document.RootElement);
                }
            }
            catch (JsonException exception)
            {
                // An empty or malformed string ends here as null, which is also the result for the
                // JSON literal null.
                Debug.LogWarningFormat("Json::Deserialize::{0}", exception.Message);
                return null;
            }
        }

        private static object Convert(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    var dictionary = new Dictionary<string, object>();
                    foreach (JsonProperty property in element.EnumerateObject())
                        dictionary[property.Name] = Convert(property.Value);
                    return dictionary;

                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (JsonElement item in element.EnumerateArray())
                        list.Add(Convert(item));
                    return list;

                case JsonValueKind.String:
                    return element.GetString();

                case JsonValueKind.Number:
                    // The number 12 stays long 12, while 1.5 or 9223372036854775808 (beyond long's
                    // range) becomes double.
                    if (element.TryGetInt64(out long whole))
                        return whole;
                    return element.GetDouble();

                case JsonValueKind.True:
                    return true;

                case JsonValueKind.False:
                    return false;

                default:
                    return null;
            }
        }
    }
}
