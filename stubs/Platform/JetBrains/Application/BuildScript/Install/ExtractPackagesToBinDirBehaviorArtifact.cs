// Stand-in for the vendor build system's ExtractPackagesToBinDirBehaviorArtifact: how this build
// extracts the packages into the product's folder of binaries.

namespace JetBrains.Application.BuildScript.Install
{
  public sealed class ExtractPackagesToBinDirBehaviorArtifact
  {
    public ExtractPackagesToBinDirBehaviorArtifact(ExtractPackagesToBinDirBehavior behavior) => Behavior = behavior;

    public ExtractPackagesToBinDirBehavior Behavior { get; }
  }
}
