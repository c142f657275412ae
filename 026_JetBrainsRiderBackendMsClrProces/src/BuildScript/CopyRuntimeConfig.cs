/*
 * Build step that adds the worker's runtimeconfig.json to the files packaged for the Rider backend
 * subplatform, but only when that subplatform's assemblies are present among the sources.
 * Otherwise it returns an empty array, so packaging goes on with nothing extra.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.Compile;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Build;
using JetBrains.Util;
using JetBrains.Util.Storage;

// MelbeTra disable once CheckNamespace
namespace JetBrains.Rider.Backend.MsClrProcessEnumerator.Worker.BuildScript
{
    public static class CopyRuntimeConfig
    {
        [BuildStep]
        public static void Run([NotNull] ProductHomeDirArtifact homedir, [NotNull] out SubplatformFileForPackagingFast[] compileArtifacts,
            AllAssembliesOnSources aas)
        {
            // The same subplatform name serves as the presence check, as a segment of the source
            // path and as the owner of the packaged file.
            var riderBackendSubplatformName = new SubplatformName(RelativePath.Parse("Rider\\Rider.Backend"));
            
            SubplatformFileForPackagingFast CopyFileToOutputRequest(string fileName)
            {
                return new SubplatformFileForPackagingFast(
                    ImmutableFileItem.CreateFromDisk(homedir.ProductHomeDir / riderBackendSubplatformName.RelativePath / "MsClrProcessEnumerator.Worker" / fileName),
                    riderBackendSubplatformName
                );
            }
            
            // The local function above captures homedir but is only called after this check, so it
            // never dereferences a null homedir.
            if (homedir == null) throw new ArgumentNullException(nameof(homedir));
            if (!aas.Has(riderBackendSubplatformName))
            {
                compileArtifacts = EmptyArray.GetInstance<SubplatformFileForPackagingFast>();
                return;                
            }
            compileArtifacts = new[]
            {
                CopyFileToOutputRequest("JetBrains.Rider.Backend.MsClrProcessEnumerator.Worker.runtimeconfig.json")
            };
        }
    }
}
