// Stand-in for the vendor platform's IFileSystemTracker: tells of changes of the files the shell
// works with.
using System;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Application.FileSystemTracker
{
  public interface IFileSystemTracker
  {
    void DispatchChange(FileSystemEventPathTrie changes);

    /// <summary>Calls the handler with each change of the file, while the lifetime lasts.</summary>
    void AdviseFileChanges(Lifetime lifetime, VirtualFileSystemPath path, Action<FileSystemChangeDelta> handler);
  }
}
