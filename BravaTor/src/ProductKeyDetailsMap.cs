/*
 * String-keyed map of product-key details that loads from and saves to flat XML: a Dict root whose
 * children alternate between Key and String elements.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace BravaTor
{
    public class ProductKeyDetailsMap : Dictionary<string, object>
    {
        public void AddOrReplace(string key, object value)
        {
            if (!ContainsKey(key))
            {
                Add(key, value);
            }
            else
            {
                this[key] = value;
            }
        }

        public void LoadProductKeyDetailsMapFromXML(string productKeyDetailsXML)
        {
            var xmlDictionary = XDocument.Parse(productKeyDetailsXML);

            var dict = xmlDictionary.Element("Dict");

            // A root other than Dict leaves the map unchanged; malformed XML has already thrown in
            // XDocument.Parse.
            if (dict == null) return;

            var kabAndStrings = dict.Elements();

            var tKey = String.Empty;
            var tValue = String.Empty;

            // Pairs each String with the most recent Key. For example, Key a, Key b, String x
            // stores b = x; a String with no pending Key is skipped, and a repeated key is
            // overwritten.
            foreach (var kas in kabAndStrings)
            {
                if (kas.Name == "Key")
                {
                    tKey = (string)kas;
                }

                if (kas.Name == "String" && tKey.Length > 0)
                {
                    tValue = (string)kas;
                    if (!ContainsKey(tKey)) Add(tKey, tValue); else this[tKey] = tValue;
                    tKey = String.Empty;
                    tValue = String.Empty;
                }
            }
        }

        public string ConvertToXML()
        {
            var dict = new XElement("Dict");
            var root = new XDocument(dict);

            foreach (var keyValuePair in this)
            {
                // Values of other types are left out, so saving and reloading keeps only the
                // string entries.
                if (keyValuePair.Value is String)
                {
                    var key = new XElement("Key");
                    key.Value = keyValuePair.Key;

                    var value = new XElement("String");
                    value.Value = keyValuePair.Value as string;
                    dict.Add(key, value);
                }
            }

            return root.ToString(SaveOptions.DisableFormatting);
        }
    }
}
