// Stand-in for the vendor build system's ExtractPackagesToBinDirBehavior: how the packages are
// extracted into the product's folder of binaries.

namespace JetBrains.Application.BuildScript.Install
{
  public enum ExtractPackagesToBinDirBehavior
  {
    /// <summary>The packages' files only (as the installer lays them down).</summary>
    PureExtract,
    /// <summary>The packages' files with the developer's additions (to run from the working copy).</summary>
    DevelopmentExtract
  }
}
