/*
 * Build step that, when this class belongs to a subplatform built from sources, publishes five
 * runtime-config JSON files from that subplatform's Rider.Backend folder under the product home as
 * packaging artifacts, each tagged with the subplatform name. Any other case yields an empty
 * artifact array.
 */
using JetBrains.Annotations;
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.Compile;
using JetBrains.Application.BuildScript.Solution;
using JetBrains.Build;
using JetBrains.Util;
using JetBrains.Util.Storage;
using JetBrains.Application.BuildScript.PreCompile;
using JetBrains.Application.BuildScript.Solution.Artifacts;

namespace JetBrains.Rider.Backend.BuildScript
{
  public class CopyRiderBackendRuntimeConfig
  {
    [BuildStep]
    public static void Run([NotNull] ProductHomeDirArtifact homedir, [NotNull] out SubplatformFileForPackagingFast[] compileArtifacts, AllAssembliesOnEverything aas)
    {
      if (homedir == null) throw new System.ArgumentNullException(nameof(homedir));

      var sub = aas.FindSubplatformByClass<CopyRiderBackendRuntimeConfig>() as SubplatformOnSources;
      // The 'as' cast sends both a missing subplatform and one of another kind down this
      // empty-output path.
      if (sub == null)
      {
        compileArtifacts = EmptyArray.GetInstance<SubplatformFileForPackagingFast>();
        return;
      }

      // Each path is built as product home / subplatform relative path / Rider.Backend / file
      // name.
      SubplatformFileForPackagingFast CreateCompile(string fileName) =>
        new(
          ImmutableFileItem.CreateFromDisk(
            homedir.ProductHomeDir / sub.Name.RelativePath / "Rider.Backend" / fileName), sub.Name);

      compileArtifacts = new[]
      {
        CreateCompile("Rider.Backend.windows.runtimeconfig.json"),
        CreateCompile("Rider.Backend.windows.launcher.runtimeconfig.json"),
        
        CreateCompile("Rider.Backend.netcore.runtimeconfig.json"),
      
        CreateCompile("Rider.Backend.ni.windows.runtimeconfig.json"),
        
        CreateCompile("Rider.Backend.ni.netcore.runtimeconfig.json")
      };
    }
  }
}
