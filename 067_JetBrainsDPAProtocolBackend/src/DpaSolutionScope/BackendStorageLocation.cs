/*
 * Holds the database directory passed to the constructor and returns it as the storage location
 * for core storage code.
 */
using DPA.Core.Storage;
using JetBrains.Util;

namespace JetBrains.DPA.Protocol.Backend.DpaSolutionScope
{
  public class BackendStorageLocation : IStorageLocation
  {
    public BackendStorageLocation(FileSystemPath databasePath)
    {
      Directory = databasePath;
    }

    public FileSystemPath Directory { get; }
  }
}
