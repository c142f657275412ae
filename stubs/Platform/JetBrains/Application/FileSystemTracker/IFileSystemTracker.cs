// Stand-in for the vendor platform's IFileSystemTracker: tells of changes of the files the shell
// watches, or those of a file or folder a component follows.
using System;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Application.FileSystemTracker
{
  public interface IFileSystemTracker
  {
    void DispatchChange(FileSystemEventPathTrie changes);

    /// <summary>Tells the handler of each change of the folder's files (and of those below it, with the subtree) while the lifetime lasts.</summary>
    void AdviseDirectoryChanges(Lifetime lifetime, VirtualFileSystemPath directory, bool includeSubTree, Action<FileSystemChangeDelta> handler);

    /// <summary>Calls the handler with each change of the file, while the lifetime lasts.</summary>
    void AdviseFileChanges(Lifetime lifetime, VirtualFileSystemPath path, Action<FileSystemChangeDelta> handler);

    /// <summary>Whether the changes it reports may be, and are, applied to the documents as they come.</summary>
    JetBrains.Collections.Viewable.IViewableProperty<bool> AutoCommitAllowed { get; }
    JetBrains.Collections.Viewable.IViewableProperty<bool> AutoCommitEnabled { get; }
  }
}
