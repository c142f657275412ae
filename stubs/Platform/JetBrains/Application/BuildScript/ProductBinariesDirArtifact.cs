// Stand-in for the vendor build system's ProductBinariesDirArtifact: the folder the product's
// binaries are built into.
using JetBrains.Util;

namespace JetBrains.Application.BuildScript
{
  public sealed class ProductBinariesDirArtifact
  {
    public ProductBinariesDirArtifact(FileSystemPath productBinariesDir) => ProductBinariesDir = productBinariesDir;

    public FileSystemPath ProductBinariesDir { get; }
  }
}
