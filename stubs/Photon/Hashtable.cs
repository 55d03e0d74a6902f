// Photon stand-in: ExitGames.Client.Photon's Hashtable (the table of room and player properties),
// SupportClass.DictionaryToString and OperationResponse, as the game's code uses them. The Photon
// cloud is a game server and is not rebuilt; see PhotonNetwork.cs.
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace ExitGames.Client.Photon
{
    /// <summary>Properties table: a dictionary whose indexer gives null for a missing key.</summary>
    public class Hashtable : Dictionary<object, object>
    {
        public Hashtable()
        {
        }

        public Hashtable(IDictionary<object, object> source) : base(source)
        {
        }

        public new object this[object key]
        {
            get => TryGetValue(key, out var value) ? value : null;
            set => base[key] = value;
        }
    }

    public static class SupportClass
    {
        /// <summary>"{key=value, ...}"; with includeTypes each key and value is prefixed by "(Type)".</summary>
        public static string DictionaryToString(IDictionary dictionary, bool includeTypes)
        {
            if (dictionary == null)
            {
                return "null";
            }
            var text = new StringBuilder("{");
            foreach (DictionaryEntry entry in dictionary)
            {
                if (text.Length > 1)
                {
                    text.Append(", ");
                }
                text.Append(Describe(entry.Key, includeTypes)).Append('=').Append(Describe(entry.Value, includeTypes));
            }
            return text.Append('}').ToString();
        }

        private static string Describe(object value, bool includeTypes)
        {
            string text = value is IDictionary nested ? DictionaryToString(nested, includeTypes) : value?.ToString() ?? "null";
            return includeTypes && value != null ? $"({value.GetType().Name}){text}" : text;
        }
    }

    /// <summary>A server's answer to an operation; the stand-in has no web RPCs, so none is ever made.</summary>
    public class OperationResponse
    {
    }
}
