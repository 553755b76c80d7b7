/*
 * Maps a numeric product ID to a JSON capabilities file name and returns that file's text, read
 * from a resource embedded in this assembly. GetCapabilities looks up the file name,
 * ReadCapabilitiesFromJson reads the resource to the end, and GetManifestStreamForFileName
 * resolves the short file name to the full manifest resource name. That resolution is cached in a
 * static dictionary shared by all calls.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;

namespace NationalInstruments.RFmxCapabilities.Internal
{
    internal static class CapabilitiesProvider
    {
        /// <summary>
        /// Keys are compared ignoring case, matching the case-insensitive EndsWith search that
        /// fills this cache.
        /// </summary>
        private static readonly ConcurrentDictionary<string, string> _resourcePathsByFileName = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Fixed lookup table whose IDs are not contiguous: 16 maps to ni5842capabilities.json and
        /// 257 maps to ni5842_5585capabilities.json.
        /// </summary>
        private static readonly Dictionary<ulong, string> _capabilitiesById = new Dictionary<ulong, string>()
        {
            { 14UL, "ni3621capabilities.json" },
            { 12UL, "ni3622capabilities.json" },
            { 258UL, "ni3622_5584capabilities.json" },
            { 15UL, "ni3623capabilities.json" },
            { 17UL, "ni5633capabilities.json" },
            { 7UL, "ni5644Rcapabilities.json" },
            { 8UL, "ni5645Rcapabilities.json" },
            { 9UL, "ni5646Rcapabilities.json" },
            { 3UL, "ni5663capabilities.json" },
            { 4UL, "ni5663Ecapabilities.json" },
            { 2UL, "ni5665_5603capabilities.json" },
            { 1UL, "ni5665_5605capabilities.json" },
            { 5UL, "ni5668Rcapabilities.json" },
            { 6UL, "ni5668R_5698capabilities.json" },
            { 11UL, "ni5820capabilities.json" },
            { 10UL, "ni5840capabilities.json" },
            { 13UL, "ni5841capabilities.json" },
            { 16UL, "ni5842capabilities.json" },
            { 257UL, "ni5842_5585capabilities.json" },
            { 259UL, "ni5842_5633capabilities.json" },
            { 260UL, "ni5842_5633_5544capabilities.json" },
            { 261UL, "ni5842_5633_5546capabilities.json" },
            { 18UL, "ni5860capabilities.json" },
        };

        internal static string GetCapabilities(ulong productId)
        {
            // An ID missing from the table, such as 0 or 19, throws ArgumentException before any
            // resource is opened.
            if (!_capabilitiesById.TryGetValue(productId, out var localName))
            {
                throw new ArgumentException($"{productId} is not a valid product ID", nameof(productId));
            }

            return ReadCapabilitiesFromJson(localName);
        }

        private static string ReadCapabilitiesFromJson(string jsonFileName)
        {
            // The stream and the reader are both disposed after the text is read, so each call
            // opens a fresh stream.
            using (var stream = GetManifestStreamForFileName(jsonFileName))
            {
                using (var reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        private static Stream GetManifestStreamForFileName(string fileName)
        {
            var assembly = typeof(CapabilitiesProvider).Assembly;

            if (!_resourcePathsByFileName.TryGetValue(fileName, out var resourcePath))
            {
                // Only the file name is known here, so it is matched against the end of each
                // manifest resource name, ignoring case.
                var resourceNames = assembly.GetManifestResourceNames()
                    .Where(rn => rn.EndsWith(fileName, StringComparison.OrdinalIgnoreCase))
                    .ToList();

                // Exactly one match is required: zero or several matches both throw
                // InvalidOperationException, and nothing is cached.
                if (resourceNames.Count != 1)
                {
                    throw new InvalidOperationException($"There is no embedded manifest with name {fileName}");
                }

                resourcePath = resourceNames[0];
                // Caches the full resource path so later reads skip scanning every manifest name;
                // the cache is a ConcurrentDictionary, so concurrent first calls may share it safely.
                _resourcePathsByFileName[fileName] = resourcePath;
            }

            // GetManifestResourceStream returns null when the resource cannot be loaded, and that
            // null is turned into an exception, so callers get either a stream or an exception.
            return assembly.GetManifestResourceStream(resourcePath) ?? throw new InvalidOperationException($"Unable to find manifest resource at {resourcePath}");
        }

        private static string[] GetNamesForModelNameMapping(ulong productId, string productName)
        {
            return new string[]
            {
            };
        }
    }
}
