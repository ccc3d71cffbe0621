using System;
using System.Collections.Generic;
using System.Linq;

namespace symeRel.Core
{
    /// <summary>
    /// Reads settings from lines shaped as key followed by value, e.g. "Port 8080" gives "8080".
    /// </summary>
    public class Configuration
    {
        private readonly IEnumerable<string> _lines;

        public Configuration(IEnumerable<string> lines)
        {
            _lines = lines;
        }

        public ConfigurationValue GetValue(string key)
        {
            // The key, case-insensitive, then whitespace or the line's end: key "Port" does not match
            // a line "PortName x". First matching line wins; no match yields null.
            var valueString = _lines
                .FirstOrDefault(line => line.StartsWith(key, StringComparison.OrdinalIgnoreCase) && (line.Length == key.Length || char.IsWhiteSpace(line[key.Length])))?
                .Substring(key.Length)
                .Trim();

            return new ConfigurationValue(key, valueString);
        }
    }
}
