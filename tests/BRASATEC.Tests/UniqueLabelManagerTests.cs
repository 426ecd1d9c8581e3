/*
 * Tests for a label registry that makes names unique. Uniqueify returns a free name and registers
 * it, and Add registers a name as given. A clash is resolved with a bracketed counter or by
 * incrementing a trailing number, and case sensitivity, chosen at construction, decides what
 * counts as a clash.
 */
using BRASATEC.Shared.UniqueLabelManager;
using Xunit;

namespace BRASATEC.Tests
{
    public class UniqueLabelManagerTests
    {
        [Fact]
        public void ClashGetsSuffixOrNextNumber()
        {
            var manager = new UniqueLabelManagerFactory().Create();
            // A new label comes back unchanged and is registered, so the repeats get (2) and then
            // (3).
            Assert.Equal("Price", manager.Uniqueify("Price"));
            Assert.Equal("Price (2)", manager.Uniqueify("Price"));
            Assert.Equal("Price (3)", manager.Uniqueify("Price"));
            manager.Add("Can 7");
            // A label ending in a number has that number incremented instead of getting a
            // bracketed suffix.
            Assert.Equal("Can 8", manager.Uniqueify("Can 7"));
            manager.Add("Order 12345678901");
            // The trailing number 12345678901 is beyond the int range and still increments by one.
            Assert.Equal("Order 12345678902", manager.Uniqueify("Order 12345678901"));
            // Add rejects a name that differs from Price only in case; Assert.Throws passes only
            // for exactly System.Exception, not a subclass.
            Assert.Throws<System.Exception>(() => manager.Add("price"));
        }

        [Fact]
        public void CaseSensitivityDecidesAClash()
        {
            var insensitive = new UniqueLabelManager();
            insensitive.Add("Brand");
            Assert.False(insensitive.IsUnique("BRAND"));
            // The suffix is added to the caller's spelling, not to the registered one.
            Assert.Equal("BRAND (2)", insensitive.Uniqueify("BRAND"));

            var sensitive = new UniqueLabelManager(caseSensitive: true);
            sensitive.Add("Brand");
            // With case sensitivity, BRAND is a different name and passes through unchanged.
            Assert.True(sensitive.IsUnique("BRAND"));
            Assert.Equal("BRAND", sensitive.Uniqueify("BRAND"));
        }
    }
}
