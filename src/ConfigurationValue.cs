/*
 * Wraps a configuration string found under a key, and turns a missing or empty value into a
 * caller-chosen default or a ConfigurationException.
 */
using System;

namespace symeRel.Core
{
    public class ConfigurationValue
    {
        private readonly string _key;
        private readonly string _value;

        public ConfigurationValue(string key, string value)
        {
            _value = value;
            _key = key;
        }

        public bool TryGetValue(out string value)
        {
            value = _value;
            // Null and empty both count as absent, yet value is still set to the raw string either
            // way.
            return !String.IsNullOrEmpty(value);
        }

        public string GetValueOrDefault(string defaultValue)
        {
            if (String.IsNullOrEmpty(_value))
            {
                return defaultValue;
            }

            return _value;
        }

        public int GetValueOrDefault(int defaultValue)
        {
            if (String.IsNullOrEmpty(_value))
            {
                return defaultValue;
            }

            // A value that is present but not an int, such as "abc", also falls back to the
            // default.
            if (!int.TryParse(_value, out var value))
            {
                return defaultValue;
            }

            return value;
        }

        /// <summary>
        /// Returns this, so a caller can chain a getter such as GetValueOrDefault right after the
        /// check.
        /// </summary>
        public ConfigurationValue ThrowOnInvalidValue()
        {
            if (String.IsNullOrEmpty(_value))
            {
                throw new ConfigurationException(_key);
            }

            return this;
        }
    }
}
