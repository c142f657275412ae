// Stand-in for the vendor platform's VirtualFileSystemPath: a file path as seen from one
// interaction context (here always this machine's file system).
using System;
using System.IO;

namespace JetBrains.Util
{
  public sealed class VirtualFileSystemPath : IEquatable<VirtualFileSystemPath>
  {
    private readonly FileSystemPath myPath;

    private VirtualFileSystemPath(FileSystemPath path, InteractionContext context)
    {
      myPath = path;
      InteractionContext = context;
    }

    public InteractionContext InteractionContext { get; }

    public static VirtualFileSystemPath GetEmptyPathFor(InteractionContext context) => new VirtualFileSystemPath(FileSystemPath.Empty, context);
    public static VirtualFileSystemPath TryParse(string path, InteractionContext context) => new VirtualFileSystemPath(FileSystemPath.TryParse(path), context);
    public static VirtualFileSystemPath Parse(string path, InteractionContext context) => new VirtualFileSystemPath(FileSystemPath.Parse(path), context);

    public string FullPath => myPath.FullPath;
    public string FileAccessPath => myPath.FileAccessPath;
    public string Name => myPath.Name;
    public bool IsEmpty => myPath.IsEmpty;
    public bool ExistsFile => myPath.ExistsFile;
    public bool ExistsDirectory => myPath.ExistsDirectory;
    public VirtualFileSystemPath Parent => new VirtualFileSystemPath(myPath.Parent, InteractionContext);
    public VirtualFileSystemPath Directory => Parent;
    public string NameWithoutExtension => System.IO.Path.GetFileNameWithoutExtension(FullPath);
    public VirtualFileSystemPath Combine(string relativePath) => new VirtualFileSystemPath(myPath.Combine(relativePath), InteractionContext);
    public FileSystemPath ToNativeFileSystemPath() => myPath;

    /// <summary>Whether the other path is this one or below it.</summary>
    public bool IsPrefixOf(VirtualFileSystemPath other) =>
      other != null && (Equals(other) || other.FullPath.StartsWith(FullPath.TrimEnd('/', '\\') + System.IO.Path.DirectorySeparatorChar, StringComparison.Ordinal));

    public static VirtualFileSystemPath operator /(VirtualFileSystemPath path, string relativePath) => path.Combine(relativePath);

    public bool Equals(VirtualFileSystemPath other) => other is not null && myPath.Equals(other.myPath);
    public override bool Equals(object obj) => Equals(obj as VirtualFileSystemPath);
    public override int GetHashCode() => myPath.GetHashCode();
    public static bool operator ==(VirtualFileSystemPath a, VirtualFileSystemPath b) => a?.Equals(b) ?? b is null;
    public static bool operator !=(VirtualFileSystemPath a, VirtualFileSystemPath b) => !(a == b);
    public override string ToString() => FullPath;
  }
}
