// Stand-in for the vendor platform's CrossgenDirs: the folder of assemblies to compile ahead of
// time and the folder that gets the compiled copies.
using JetBrains.Util;

namespace JetBrains.Application.Crossgen
{
  public sealed class CrossgenDirs
  {
    public CrossgenDirs(FileSystemPath binDir, FileSystemPath destinationDir)
    {
      BinDir = binDir;
      DestinationDir = destinationDir;
    }

    public FileSystemPath BinDir { get; }
    public FileSystemPath DestinationDir { get; }
  }
}
