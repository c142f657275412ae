/*
 * Build step that outputs five runtimeconfig JSON files for packaging. The files are read from the
 * Rider.Backend folder under the subplatform's relative path inside the product home. When no
 * source subplatform owns this class, the output is an empty array.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.Compile;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Build;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.BuildScript
{
  public class CopyRiderBackendRuntimeConfig
  {
    [BuildStep]
    public static void Run([NotNull] ProductHomeDirArtifact homedir, [NotNull] out SubplatformFileForPackagingFast[] compileArtifacts, AllAssembliesOnEverything aas)
    {
      if (homedir == null)
        throw new ArgumentNullException(nameof(homedir));
      // The `as` cast gives null both when nothing is found and when the subplatform is not on
      // sources, and both cases take the empty path.
      var sub = aas.FindSubplatformByClass<CopyRiderBackendRuntimeConfig>() as SubplatformOnSources;
      
      if (sub == null)
      {
        compileArtifacts = EmptyArray.GetInstance<SubplatformFileForPackagingFast>();
        return;
      }

      // Builds ProductHomeDir / subplatform path / "Rider.Backend" / fileName, reads it from disk,
      // and tags it with the subplatform name.
      SubplatformFileForPackagingFast bsg(string fileName) =>
        new(JetBrains.Util.Storage.ImmutableFileItem.CreateFromDisk(homedir.ProductHomeDir / sub.Name.RelativePath / "Rider.Backend" / fileName), sub.Name);

      compileArtifacts = new []
      {
        bsg("Rider.Backend.windows.runtimeconfig.json"), 
        bsg("Rider.Backend.windows.launcher.runtimeconfig.json"), 
        bsg("Rider.Backend.netcore.runtimeconfig.json"),
        bsg("Rider.Backend.ni.windows.runtimeconfig.json"),
        bsg("Rider.Backend.ni.netcore.runtimeconfig.json")
      };
    }
  }
}
