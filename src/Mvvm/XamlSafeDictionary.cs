using System;
using System.Collections.Generic;
using System.Linq;

namespace WELLATO.XForms.Controls.Mvvm
{
    /// <summary>
    /// This class was created to solve the issue that could happen once calling an item from the iList
    /// by index, raising an aout of boundaryes exception in the case the index is bigger than the Count 
    /// property.
    /// </summary>
    /// <typeparam name="TKey"></typeparam>
    /// <typeparam name="TValue"></typeparam>

    public class XamlSafeDictionary<TKey, TValue> : XamlSafeList<TValue>, IDictionary<string, TValue>
    {
        private readonly IDictionary<string, TValue> _dictionary;
        public XamlSafeDictionary()
        {
            _dictionary = new Dictionary<string, TValue>();
        }

        /// <summary>
        /// ToList gives null for a null dictionary, which the base treats as empty. Keys become
        /// strings via ToString, so two keys with the same text make ToDictionary throw.
        /// </summary>
        public XamlSafeDictionary(IDictionary<TKey, TValue> dictionary) : base(ToList(dictionary))
        {
            if (dictionary != null)
            {
                _dictionary = dictionary.ToDictionary(p => p.Key.ToString(), p => p.Value);
            }
            else
            {
                _dictionary = new Dictionary<string, TValue>();
            }
        }

        /// <summary>
        /// A missing key returns default(TValue) instead of throwing.
        /// </summary>
        public new TValue this[string key]
        {
            get => _dictionary.ContainsKey(key) ? _dictionary[key] : default(TValue);
            set => _dictionary[key] = value;
        }

        private static IList<TValue> ToList(IDictionary<TKey, TValue> dictionary)
        {
            return dictionary?.Select(p => p.Value).ToList();
        }

        public static implicit operator XamlSafeDictionary<TKey, TValue>(Dictionary<TKey, TValue> dictionary)
        {
            return new XamlSafeDictionary<TKey, TValue>(dictionary);
        }

        #region IDictionary
        public ICollection<string> Keys => _dictionary.Keys;

        public ICollection<TValue> Values => _dictionary.Values;

        public bool IsReadOnly => _dictionary.IsReadOnly;

        /// <summary>
        /// Through the dictionary interface Count is the number of pairs; the class's own Count
        /// stays the list's.
        /// </summary>
        int ICollection<KeyValuePair<string, TValue>>.Count => _dictionary.Count;

        /// <summary>
        /// Empties both the list and the pairs.
        /// </summary>
        public new void Clear()
        {
            base.Clear();
            _dictionary.Clear();
        }

        public void Add(string key, TValue value) => _dictionary.Add(key, value);

        public void Add(KeyValuePair<string, TValue> item) => _dictionary.Add(item);
        public bool Contains(KeyValuePair<string, TValue> item) => _dictionary.Contains(item);
        public bool ContainsKey(string key) => _dictionary.ContainsKey(key);
        public void CopyTo(KeyValuePair<string, TValue>[] array, int arrayIndex) => _dictionary.CopyTo(array, arrayIndex);
        public bool Remove(string key) => _dictionary.Remove(key);
        public bool Remove(KeyValuePair<string, TValue> item) => _dictionary.Remove(item);
        public bool TryGetValue(string key, out TValue value) => _dictionary.TryGetValue(key, out value);
        /// <summary>
        /// Only the pair enumerator is explicit, so foreach over this class yields the list's
        /// values, not pairs.
        /// </summary>
        IEnumerator<KeyValuePair<string, TValue>> IEnumerable<KeyValuePair<string, TValue>>.GetEnumerator() => _dictionary.GetEnumerator();

        #endregion
    }
}
