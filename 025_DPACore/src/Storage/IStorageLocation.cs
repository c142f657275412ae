using JetBrains.Util;

namespace DPA.Core.Storage
{
  /// <summary>
  /// The folder that holds the storage's files.
  /// </summary>
  public interface IStorageLocation
  {
    FileSystemPath Directory { get; }
  }
}
