// Stand-in for the vendor platform's interaction with this process's file system: the platform's
// writes go through its current write handler, which a caller can override for a lifetime (the
// override gets the handler it replaces). Overrides stand one on another in the order they were
// made; one that ends leaves the others in force.
using System;
using System.Collections.Generic;
using System.IO;
using JetBrains.Lifetimes;

namespace JetBrains.Util
{
  public sealed class FileSystemInteraction
  {
    internal static readonly FileSystemInteraction Instance = new FileSystemInteraction();
    private readonly List<Func<IFileSystemWriteHandler, IFileSystemWriteHandler>> myOverrides = new List<Func<IFileSystemWriteHandler, IFileSystemWriteHandler>>();
    private IFileSystemWriteHandler myWriteHandler = new LocalWriteHandler();

    public IFileSystemWriteHandler WriteHandler
    {
      get { lock (myOverrides) return myWriteHandler; }
    }

    public void OverrideWriteHandler(Lifetime lifetime, Func<IFileSystemWriteHandler, IFileSystemWriteHandler> createHandler) =>
      lifetime.Bracket(() => Change(() => myOverrides.Add(createHandler)), () => Change(() => myOverrides.Remove(createHandler)));

    private void Change(Action change)
    {
      lock (myOverrides)
      {
        change();
        IFileSystemWriteHandler handler = new LocalWriteHandler();
        foreach (var createHandler in myOverrides) handler = createHandler(handler);
        myWriteHandler = handler;
      }
    }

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
