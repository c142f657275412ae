// Stand-in for the vendor build system's ProductHomeDirArtifact: the folder the product is built
// into.
using JetBrains.Util;

namespace JetBrains.Application.BuildScript
{
  public sealed class ProductHomeDirArtifact
  {
    public ProductHomeDirArtifact(FileSystemPath productHomeDir) { ProductHomeDir = productHomeDir; }
    public FileSystemPath ProductHomeDir { get; }
  }
}
