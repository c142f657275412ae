// Stand-in for the vendor platform's FileSystemPathTrie: values kept by path in a tree of the
// paths' folders, so that what lies under a folder is found from the folder's node.
using System;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Util
{
  public class FileSystemPathTrie<T>
  {
    protected readonly ITrieNode myRoot;
    private readonly StringComparer myComparer;

    public FileSystemPathTrie(bool caseSensitive)
    {
      myComparer = caseSensitive ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase;
      myRoot = new Node(null, myComparer);
    }

    public interface ITrieNode
    {
      /// <summary>The path of the node (null for the root of the trie).</summary>
      VirtualFileSystemPath Path { get; }
      T Data { get; }
      IEnumerable<ITrieNode> Children { get; }
    }

    /// <summary>The value kept for the path, or the default where there is none.</summary>
    public T this[VirtualFileSystemPath path] => Find(path, false) is { } node ? node.Data : default;

    public void Add(VirtualFileSystemPath path, T data) => Find(path, true).Data = data;

    /// <summary>Forgets the value of the path, and the folders' nodes that keep nothing any more.</summary>
    public bool Remove(VirtualFileSystemPath path)
    {
      var node = Find(path, false);
      if (node == null) return false;
      node.Data = default;
      while (node.Parent != null && node.Count == 0 && EqualityComparer<T>.Default.Equals(node.Data, default))
      {
        node.Parent.Remove(node.Path.Name);
        node = node.Parent;
      }
      return true;
    }

    private Node Find(VirtualFileSystemPath path, bool create)
    {
      var chain = new List<VirtualFileSystemPath>();
      for (var p = path; p != null && !p.IsEmpty; p = p.Parent)
      {
        if (chain.Count > 0 && chain[^1] == p) break;
        chain.Add(p);
      }
      var node = (Node)myRoot;
      for (var i = chain.Count - 1; i >= 0; i--)
      {
        var key = chain[i].Name.Length == 0 ? chain[i].FullPath : chain[i].Name;
        if (!node.TryGetValue(key, out var child))
        {
          if (!create) return null;
          node[key] = child = new Node(chain[i], myComparer) { Parent = node };
        }
        node = child;
      }
      return node;
    }

    private sealed class Node : Dictionary<string, Node>, ITrieNode
    {
      public Node(VirtualFileSystemPath path, StringComparer comparer) : base(comparer) => Path = path;
      public Node Parent { get; set; }
      public VirtualFileSystemPath Path { get; }
      public T Data { get; set; }
      public IEnumerable<ITrieNode> Children => Values.Cast<ITrieNode>().ToList();
    }
  }
}
