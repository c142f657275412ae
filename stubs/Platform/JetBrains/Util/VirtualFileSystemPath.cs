// Stand-in for the vendor platform's VirtualFileSystemPath: a file path as seen from one
// interaction context; whether it exists is asked from that context's file system.
using System;
using System.IO;

namespace JetBrains.Util
{
  public sealed class VirtualFileSystemPath : IEquatable<VirtualFileSystemPath>, IPath
  {
    private readonly FileSystemPath myPath;

    private VirtualFileSystemPath(FileSystemPath path, IInteractionContext context)
    {
      myPath = path;
      InteractionContext = context;
    }

    public IInteractionContext InteractionContext { get; }

    public static VirtualFileSystemPath GetEmptyPathFor(IInteractionContext context) => new VirtualFileSystemPath(FileSystemPath.Empty, context);
    public static VirtualFileSystemPath TryParse(string path, IInteractionContext context) => new VirtualFileSystemPath(FileSystemPath.TryParse(path), context);
    public static VirtualFileSystemPath TryParse(string path, IInteractionContext context, FileSystemPathInternStrategy internStrategy) => TryParse(path, context);
    public static VirtualFileSystemPath Parse(string path, IInteractionContext context) => new VirtualFileSystemPath(FileSystemPath.Parse(path), context);

    /// <summary>The path, relative to the folder unless it is absolute (separators of either kind).</summary>
    public static VirtualFileSystemPath ParseRelativelyTo(string path, VirtualFileSystemPath folder)
    {
      var native = path.Replace('\\', System.IO.Path.DirectorySeparatorChar).Replace('/', System.IO.Path.DirectorySeparatorChar);
      return System.IO.Path.IsPathRooted(native) ? Parse(native, folder.InteractionContext)
        : Parse(System.IO.Path.GetFullPath(System.IO.Path.Combine(folder.FullPath, native)), folder.InteractionContext);
    }

    /// <summary>The path as a file URI.</summary>
    public Uri ToUri() => new Uri(FullPath);

    public string FullPath => myPath.FullPath;

    /// <summary>The path relative to the base folder.</summary>
    public RelativePath TryMakeRelativeTo(VirtualFileSystemPath basePath) => VirtualFileSystemPathEx.TryMakeRelativeTo(this, basePath);
    public string FileAccessPath => myPath.FileAccessPath;
    public string Name => myPath.Name;
    public bool IsEmpty => myPath.IsEmpty;
    public bool IsNotEmpty => !myPath.IsEmpty;
    public FileSystemPath.Existence Exists => IsEmpty ? FileSystemPath.Existence.Missing : InteractionContext.VirtualFileSystemInteraction.GetExists(this);
    public bool ExistsFile => !IsEmpty && InteractionContext.VirtualFileSystemInteraction.GetExists(this) == FileSystemPath.Existence.File;
    public bool ExistsDirectory => !IsEmpty && InteractionContext.VirtualFileSystemInteraction.GetExists(this) == FileSystemPath.Existence.Directory;
    public VirtualFileSystemPath Parent => new VirtualFileSystemPath(myPath.Parent, InteractionContext);
    public System.Collections.Generic.IList<VirtualFileSystemPath> GetChildDirectories() =>
      System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(myPath.GetChildDirectories(), child => new VirtualFileSystemPath(child, InteractionContext)));
    public System.Collections.Generic.IList<VirtualFileSystemPath> GetChildFiles(string mask = "*", PathSearchFlags flags = 0) => VirtualFileSystemPathFilesEx.GetChildFiles(this, mask, flags);
    public VirtualFileSystemPath Directory => Parent;
    /// <summary>The path relative to the folder.</summary>
    public RelativePath MakeRelativeTo(VirtualFileSystemPath folder) => RelativePath.Parse(System.IO.Path.GetRelativePath(folder.FullPath, FullPath));
    public bool IsAbsolute => myPath.IsAbsolute;
    /// <summary>Whether the path can stand on this machine's operating system (a path of another machine may not).</summary>
    public bool IsValidOnCurrentOS => IsEmpty || (OperatingSystem.IsWindows() ? !FullPath.StartsWith("/") : !FullPath.Contains('\\') && !(FullPath.Length > 1 && FullPath[1] == ':'));
    /// <summary>Opens the file to append to it (made if missing); others may read it meanwhile but not write.</summary>
    public System.IO.Stream OpenFileForAppendDenyWrite() => new System.IO.FileStream(FullPath, System.IO.FileMode.Append, System.IO.FileAccess.Write, System.IO.FileShare.Read);
    public string NameWithoutExtension => System.IO.Path.GetFileNameWithoutExtension(FullPath);
    public string ExtensionNoDot => myPath.ExtensionNoDot;
    public string ExtensionWithDot => System.IO.Path.GetExtension(FullPath);
    public VirtualFileSystemPath ChangeExtension(string extension) => new VirtualFileSystemPath(FileSystemPath.Parse(System.IO.Path.ChangeExtension(FullPath, extension)), InteractionContext);
    public void CopyFile(VirtualFileSystemPath destination, bool overwrite) => System.IO.File.Copy(FullPath, destination.FullPath, overwrite);
    public void DeleteFile() => System.IO.File.Delete(FullPath);
    public byte[] ReadAllBytes() => System.IO.File.ReadAllBytes(FullPath);
    public void WriteAllBytes(byte[] bytes) => System.IO.File.WriteAllBytes(FullPath, bytes);
    public void CreateDirectory() => System.IO.Directory.CreateDirectory(FullPath);
    /// <summary>The files and folders in the folder.</summary>
    public System.Collections.Generic.IReadOnlyList<VirtualFileSystemPath> GetDirectoryEntries() =>
      System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(System.IO.Directory.EnumerateFileSystemEntries(FullPath), entry => Parse(entry, InteractionContext)));
    /// <summary>Deletes the folder, which must be empty.</summary>
    public void DeleteDirectoryNonRecursive() => System.IO.Directory.Delete(FullPath, false);
    public VirtualFileSystemPath Combine(string relativePath) => new VirtualFileSystemPath(myPath.Combine(relativePath), InteractionContext);
    public VirtualFileSystemPath Combine(RelativePath relativePath) => Combine(relativePath.FullPath);
    public VirtualFileSystemPath CombineWithShortName(string name) => Combine(name);

    /// <summary>The names of the folders and the file the path is made of, from its root.</summary>
    public string[] Components => FullPath.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);

    /// <summary>Whether the path is the other one or lies below it.</summary>
    public bool StartsWith(VirtualFileSystemPath other)
    {
      var prefix = other.FullPath.TrimEnd('/', '\\');
      return FullPath == other.FullPath || FullPath.Length > prefix.Length && FullPath.StartsWith(prefix, StringComparison.Ordinal) && FullPath[prefix.Length] is '/' or '\\';
    }

    public FileSystemPath ToNativeFileSystemPath() => myPath;
    public System.IO.Stream OpenFileForReading() => myPath.OpenFileForReading();

    public static VirtualFileSystemPath operator /(VirtualFileSystemPath path, string relativePath) => path.Combine(relativePath);
    public static VirtualFileSystemPath operator /(VirtualFileSystemPath path, RelativePath relativePath) => path.Combine(relativePath);

    public bool Equals(VirtualFileSystemPath other) => other is not null && myPath.Equals(other.myPath);
    public override bool Equals(object obj) => Equals(obj as VirtualFileSystemPath);
    public override int GetHashCode() => myPath.GetHashCode();
    public static bool operator ==(VirtualFileSystemPath a, VirtualFileSystemPath b) => a?.Equals(b) ?? b is null;
    public static bool operator !=(VirtualFileSystemPath a, VirtualFileSystemPath b) => !(a == b);
    public override string ToString() => FullPath;

    /// <summary>Whether the other path is this one or below it.</summary>
    public bool IsPrefixOf(VirtualFileSystemPath other) => other != null && other.StartsWith(this);
  }
}
