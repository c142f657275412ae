// Stand-in for the vendor platform's interaction with this process's file system: the platform's
// writes go through its current write handler, which a caller can override for a lifetime (the
// override gets the handler it replaces).
using System;
using System.IO;
using JetBrains.Lifetimes;

namespace JetBrains.Util
{
  public sealed class FileSystemInteraction
  {
    internal static readonly FileSystemInteraction Instance = new FileSystemInteraction();
    private IFileSystemWriteHandler myWriteHandler = new LocalWriteHandler();

    public IFileSystemWriteHandler WriteHandler => myWriteHandler;

    public void OverrideWriteHandler(Lifetime lifetime, Func<IFileSystemWriteHandler, IFileSystemWriteHandler> createHandler) =>
      lifetime.Bracket(() =>
      {
        var original = myWriteHandler;
        myWriteHandler = createHandler(original);
        return original;
      }, original => myWriteHandler = original);

    private sealed class LocalWriteHandler : IFileSystemWriteHandler
    {
      public void Delete(VirtualFileSystemPath path)
      {
        if (File.Exists(path.FileAccessPath)) File.Delete(path.FileAccessPath);
        else if (Directory.Exists(path.FileAccessPath)) Directory.Delete(path.FileAccessPath, true);
      }
    }
  }
}
