/*
 * Build step that outputs the single Rider.Backend.sh script for packaging. It takes the script
 * from the Rider.Backend folder under the owning source subplatform in the product home. When no
 * such subplatform exists, the output is an empty array.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.Compile;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Build;
using JetBrains.Diagnostics;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.BuildScript
{
  public class CopyRiderBackendWrapper
  {
    [BuildStep]
    public static void Run([NotNull] ProductHomeDirArtifact homedir, [NotNull] out SubplatformFileForPackagingFast[] compileArtifacts, AllAssembliesOnEverything aas)
    {
      if (homedir == null)
        throw new ArgumentNullException(nameof(homedir));
      // The type pattern fails for null as well as for other subplatform kinds.
      if (aas.FindSubplatformByClass<CopyRiderBackendWrapper>() is not SubplatformOnSources sub)
      {
        compileArtifacts = EmptyArray.GetInstance<SubplatformFileForPackagingFast>();
        return;
      }

      compileArtifacts = new[] {new SubplatformFileForPackagingFast(Util.Storage.ImmutableFileItem.CreateFromDisk(homedir.ProductHomeDir / sub.Name.RelativePath / "Rider.Backend/Rider.Backend.sh"), sub.Name)};
    }
  }
}
