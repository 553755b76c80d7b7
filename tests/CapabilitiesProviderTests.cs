/*
 * Checks that product IDs 1 to 18 and 257 to 261 each map to different capabilities JSON, that an
 * unmapped ID throws, and that the assembly version matches NIAssemblyInfo.Version.
 */
using System;
using System.Linq;
using NationalInstruments.Internal;
using NationalInstruments.RFmxCapabilities.Internal;
using Xunit;

public class CapabilitiesProviderTests
{
    [Fact]
    public void EveryMappedIdReturnsItsOwnJson()
    {
        // These ranges give 18 + 5 = 23 IDs, so a distinct count of 23 means no two share JSON.
        var productIds = Enumerable.Range(1, 18).Concat(Enumerable.Range(257, 5));

        var json = productIds.Select(id => CapabilitiesProvider.GetCapabilities((ulong)id)).ToList();

        Assert.Equal(23, json.Distinct().Count());
        Assert.Equal("{\"model\":\"ni3622_5584\"}", CapabilitiesProvider.GetCapabilities(258));
    }

    [Fact]
    public void UnknownIdThrowsArgumentException()
    {
        // ID 19 lies just past the first range.
        var exception = Assert.Throws<ArgumentException>(() => CapabilitiesProvider.GetCapabilities(19));

        Assert.Equal("productId", exception.ParamName);
    }

    [Fact]
    public void AssemblyCarriesDeclaredVersion()
    {
        Assert.Equal(new Version(NIAssemblyInfo.Version), typeof(CapabilitiesProvider).Assembly.GetName().Version);
    }
}
