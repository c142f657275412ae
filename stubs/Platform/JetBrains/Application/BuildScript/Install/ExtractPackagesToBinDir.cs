// Stand-in for the vendor build system's ExtractPackagesToBinDir: the artifact of extracting the
// packages into the product's folder of binaries; it carries no data.

namespace JetBrains.Application.BuildScript.Install
{
  public sealed class ExtractPackagesToBinDir
  {
  }
}
