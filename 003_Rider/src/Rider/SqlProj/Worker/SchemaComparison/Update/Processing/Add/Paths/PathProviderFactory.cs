/*
 * Indexes every injected IFilePathProvider by its Layout string, so that a layout name can be
 * turned into its provider.
 */
using System.Collections.Generic;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Paths
{
    internal class PathProviderFactory
    {
        private readonly IDictionary<string, IFilePathProvider> myFilePathProviders;

        public PathProviderFactory(IEnumerable<IFilePathProvider> filePathProviders)
        {
            myFilePathProviders = new Dictionary<string, IFilePathProvider>();
            foreach (var provider in filePathProviders)
            {
                // Because this uses indexer assignment, a later provider with the same Layout
                // replaces an earlier one instead of throwing.
                myFilePathProviders[provider.Layout] = provider;
            }
        }

        public IFilePathProvider GetProvider(string layout)
        {
            // Returns null for an unknown layout name, so callers must handle a missing provider.
            return !myFilePathProviders.ContainsKey(layout) ? null : myFilePathProviders[layout];
        }
    }
}
