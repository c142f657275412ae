/*
 * Build step that asks for a deps.json file for the worker host, placed in the Rider backend
 * subplatform.
 */
using System.Collections.Generic;
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.DepsJson;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Build;
using JetBrains.Util;

// MelbeTra disable once CheckNamespace
namespace JetBrains.Rider.Backend.MsClrProcessEnumerator.Worker.BuildScript
{
    public static class GenerateDepsJson
    {
        [BuildStep]
        public static IEnumerable<DepsJsonFile> Get(
            AllAssembliesOnSources allAssembliesOnSources)
        {
            var riderBackendSubplatformName = new SubplatformName(RelativePath.Parse("Rider\\Rider.Backend"));
            // Yields nothing when that subplatform is absent from the source assemblies, so the
            // sequence holds either zero or one entry.
            if (allAssembliesOnSources.Has(riderBackendSubplatformName))
                yield return new DepsJsonFile
                {
                    Host = "JetBrains.Rider.Backend.MsClrProcessEnumerator.Worker",
                    Subplatform = riderBackendSubplatformName
                };
        }
    }
}
