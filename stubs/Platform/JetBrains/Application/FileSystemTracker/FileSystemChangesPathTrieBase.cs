// Stand-in for the vendor platform's FileSystemChangesPathTrieBase: the changed paths of a batch
// in a tree of their folders, made into deltas whose children are the changes below them (a
// folder above changed paths is a delta of its own, with the data it was given or none).
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Util;

namespace JetBrains.Application.FileSystemTracker
{
  public abstract class FileSystemChangesPathTrieBase<T> : FileSystemPathTrie<T>
  {
    protected FileSystemChangesPathTrieBase(FileSystemPathInternStrategy internStrategy) : base(!OperatingSystem.IsWindows())
    {
    }

    protected IList<FileSystemChangeDelta> GetDeltas(Func<VirtualFileSystemPath, bool> isIgnored) =>
      myRoot.Children.Select(child => GetDelta(child, isIgnored)).Where(d => d != null).ToList();

    private FileSystemChangeDelta GetDelta(ITrieNode node, Func<VirtualFileSystemPath, bool> isIgnored)
    {
      if (isIgnored(node.Path)) return null;
      var children = node.Children.Select(child => GetDelta(child, isIgnored)).Where(d => d != null).ToList();
      return CreateFileSystemChangeDelta(node.Data, children, node.Path);
    }

    protected abstract FileSystemChangeDelta CreateFileSystemChangeDelta(T data, IList<FileSystemChangeDelta> childrenDeltas, VirtualFileSystemPath newPath);
  }
}
