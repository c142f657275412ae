// Stand-in for the vendor platform's IFileSystemTracker: tells of changes of the files the shell
// watches.
using System;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Application.FileSystemTracker
{
  public interface IFileSystemTracker
  {
    void DispatchChange(FileSystemEventPathTrie changes);

    /// <summary>Watches the file while the lifetime lasts: the handler gets each change of it.</summary>
    void AdviseFileChanges(Lifetime lifetime, VirtualFileSystemPath path, Action<FileSystemChangeDelta> handler);
  }
}
