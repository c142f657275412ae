using JetBrains.Util;

namespace DPA.Core.Storage.Impl
{
  /// <summary>The folder of an analysis' database.</summary>
  public class StorageLocation : IStorageLocation
  {
    public StorageLocation(FileSystemPath directory) => Directory = directory;

    public FileSystemPath Directory { get; }
  }
}
