using System;
using NationalInstruments.RFmxCapabilities.Internal;

// Prints the capabilities JSON of each product ID given as an argument.
foreach (var productId in args)
{
    Console.WriteLine(CapabilitiesProvider.GetCapabilities(ulong.Parse(productId)));
}
