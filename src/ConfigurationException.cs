/*
 * Signals that a required configuration key has a missing or empty value;
 * ConfigurationValue.ThrowOnInvalidValue raises it.
 */
using System;

namespace symeRel.Core
{
    public class ConfigurationException : Exception
    {
        public ConfigurationException(string key) : base($"Required configuration key of {key} is not set to a valid value in config file")
        {
        }
    }
}
