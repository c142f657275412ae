/*
 * Build step that, when this class belongs to a subplatform built from sources, publishes the
 * single Rider.Backend/Rider.Backend.sh script under that subplatform's directory in the product
 * home as a packaging artifact; otherwise it outputs an empty array.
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
  public class CopyRiderBackendWrapper
  {
    [BuildStep]
    public static void Run([NotNull] ProductHomeDirArtifact homedir, [NotNull] out SubplatformFileForPackagingFast[] compileArtifacts, AllAssembliesOnEverything aas)
    {
      if (homedir == null) throw new System.ArgumentNullException(nameof(homedir));

      // The 'as' cast makes a missing subplatform and one of another kind take the same
      // empty-output path below.
      var sub = aas.FindSubplatformByClass<CopyRiderBackendWrapper>() as SubplatformOnSources;
      if (sub == null)
      {
        compileArtifacts = EmptyArray.GetInstance<SubplatformFileForPackagingFast>();
        return;
      }

      compileArtifacts = new []
      {
        new SubplatformFileForPackagingFast(ImmutableFileItem.CreateFromDisk(homedir.ProductHomeDir / sub.Name.RelativePath / "Rider.Backend/Rider.Backend.sh"), sub.Name),
      };
    }
  }
}
