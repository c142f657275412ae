/*
 * When the subplatform containing this class is built from sources, this build step reports the
 * worker's Windows and .NET Core runtime config files as packaging artifacts. The files are
 * expected under the product home directory, then the subplatform's relative path, then a
 * ClrStack.Worker folder. Otherwise it reports an empty array.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.Compile;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Build;
using JetBrains.Util;
using JetBrains.Util.Storage;

namespace JetBrains.ClrStack.Worker.BuildScript
{
  public class CopyClrStackWorkerRuntimeConfig
  {
    [BuildStep]
    public static void Run([NotNull] ProductHomeDirArtifact homedir, [NotNull] out SubplatformFileForPackagingFast[] compileArtifacts, AllAssembliesOnEverything aas)
    {
      if (homedir == null) throw new ArgumentNullException(nameof(homedir));
      var x = aas.FindSubplatformByClass<CopyClrStackWorkerRuntimeConfig>();
      // The cast gives null for any other kind of subplatform, and the check below then returns an
      // empty result.
      var sub = x as SubplatformOnSources;

      // Reads sub, so it is only called after sub has passed the null check.
      SubplatformFileForPackagingFast CopyFileToOutputRequest(string fileName)
      {
        var fileInTarget = homedir.ProductHomeDir / sub.Name.RelativePath / "ClrStack.Worker" / fileName;
        return new SubplatformFileForPackagingFast(ImmutableFileItem.CreateFromDisk(fileInTarget), sub.Name);
      }

      if (sub == null)
      {
        compileArtifacts = EmptyArray<SubplatformFileForPackagingFast>.Instance;
        return;
      }

      compileArtifacts = new[]
      {
        CopyFileToOutputRequest("JetBrains.ClrStack.Worker.windows.runtimeconfig.json"),
        CopyFileToOutputRequest("JetBrains.ClrStack.Worker.netcore.runtimeconfig.json"),
      };
    }
  }
}
