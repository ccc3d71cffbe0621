/*
 * Checks how Configuration reads "key value" lines. GetValue takes the first line whose whole key
 * equals the asked key in any case, with surrounding spaces dropped from the value.
 * GetValueOrDefault and TryGetValue fall back when the key is absent or has no value, and the int
 * overload also falls back when the value is not a number. ThrowOnInvalidValue throws a
 * ConfigurationException naming a key that is absent or empty, and otherwise passes the value
 * through.
 */
using symeRel.Core;
using Xunit;

namespace symeRel.Core.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public void GetValue_TakesTheFirstLineWhoseWholeKeyMatchesInAnyCase()
        {
            // "PortName" must not match "Port". The two spaces, the trailing space and the later
            // "Port 9090" show that the value is trimmed and that the first match wins.
            var configuration = new Configuration(new[] { "PortName x", "port  8080 ", "Port 9090" });

            Assert.Equal("8080", configuration.GetValue("Port").GetValueOrDefault("none"));
            Assert.True(configuration.GetValue("PORT").TryGetValue(out var value));
            Assert.Equal("8080", value);
            Assert.Equal("x", configuration.GetValue("PortName").GetValueOrDefault("none"));
        }

        [Fact]
        public void GetValueOrDefault_GivesTheDefaultWhenAbsentEmptyOrNotANumber()
        {
            var configuration = new Configuration(new[] { "Empty", "Name abc", "Count 7" });

            Assert.Equal("none", configuration.GetValue("Missing").GetValueOrDefault("none"));
            Assert.Equal("none", configuration.GetValue("Empty").GetValueOrDefault("none"));
            Assert.False(configuration.GetValue("Empty").TryGetValue(out _));
            Assert.Equal(5, configuration.GetValue("Missing").GetValueOrDefault(5));
            Assert.Equal(5, configuration.GetValue("Name").GetValueOrDefault(5));
            Assert.Equal(7, configuration.GetValue("Count").GetValueOrDefault(5));
        }

        [Fact]
        public void ThrowOnInvalidValue_ThrowsNamingTheKeyUnlessSet()
        {
            // ApiKey has a key but no value, so it counts as invalid just like the absent
            // CabinetId.
            var configuration = new Configuration(new[] { "ApiKey", "ApiUrl http://127.0.0.1:5080/" });

            var missing = Assert.Throws<ConfigurationException>(() => configuration.GetValue("CabinetId").ThrowOnInvalidValue());
            Assert.Contains("CabinetId", missing.Message);
            var empty = Assert.Throws<ConfigurationException>(() => configuration.GetValue("ApiKey").ThrowOnInvalidValue());
            Assert.Contains("ApiKey", empty.Message);
            Assert.Equal("http://127.0.0.1:5080/", configuration.GetValue("ApiUrl").ThrowOnInvalidValue().GetValueOrDefault(""));
        }
    }
}
