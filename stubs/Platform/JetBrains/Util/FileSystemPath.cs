// Stand-in for the vendor platform's FileSystemPath: an absolute or relative path on the local
// file system, with the file operations its callers use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace JetBrains.Util
{
  public sealed class FileSystemPath : IEquatable<FileSystemPath>, IComparable<FileSystemPath>, IPath
  {
    public static readonly FileSystemPath Empty = new FileSystemPath("");

    /// <summary>Whether a path exists, and as what.</summary>
    public enum Existence
    {
      Missing,
      File,
      Directory
    }

    private FileSystemPath(string path) { FullPath = path; }

    /// <summary>The path of the string; no string (a setting never set) is the empty path.</summary>
    public static FileSystemPath Parse(string path) => TryParse(path);

    public static FileSystemPath TryParse(string path, FileSystemPathInternStrategy internStrategy) => TryParse(path);

    /// <summary>The path, relative to the folder unless it is absolute (separators of either kind).</summary>
    public static FileSystemPath ParseRelativelyTo(string path, FileSystemPath folder)
    {
      var native = path.Replace('\\', System.IO.Path.DirectorySeparatorChar).Replace('/', System.IO.Path.DirectorySeparatorChar);
      return Parse(System.IO.Path.IsPathRooted(native) ? native : System.IO.Path.GetFullPath(System.IO.Path.Combine(folder.FullPath, native)));
    }
    public static FileSystemPath Parse(string path, FileSystemPathInternStrategy internStrategy) => Parse(path);

    public static FileSystemPath TryParse(string path)
    {
      if (string.IsNullOrWhiteSpace(path)) return Empty;
      var normalized = path.Trim().Replace('\\', '/');
      if (normalized.Length > 1) normalized = normalized.TrimEnd('/');
      return new FileSystemPath(normalized.Length == 0 ? "/" : normalized);
    }

    public string FullPath { get; }
    public string FileAccessPath => FullPath;
    public bool IsEmpty => FullPath.Length == 0;
    public bool IsNotEmpty => !IsEmpty;
    public bool IsAbsolute => Path.IsPathRooted(FullPath);
    /// <summary>The names of the path's folders and file, from its root down.</summary>
    public string[] Components => FullPath.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
    public bool IsValidOnCurrentOS => !IsEmpty && FullPath.IndexOfAny(Path.GetInvalidPathChars()) < 0;
    /// <summary>The path to hand to the file system's calls.</summary>
    public string Name => Path.GetFileName(FullPath);
    public string NameWithoutExtension => Path.GetFileNameWithoutExtension(FullPath);
    public string ExtensionWithDot => Path.GetExtension(FullPath);
    public string ExtensionNoDot => ExtensionWithDot.TrimStart('.');
    public FileSystemPath Parent => TryParse(Path.GetDirectoryName(FullPath));
    public FileSystemPath Directory => Parent;
    public bool ExistsFile => !IsEmpty && File.Exists(FullPath);
    public DateTime FileLastAccessedTimeUtc => File.GetLastAccessTimeUtc(FullPath);
    public FileSystemPath AssertAbsolute()
    {
      if (!IsAbsolute) throw new System.ArgumentException($"The path '{FullPath}' is not absolute");
      return this;
    }

    public bool ExistsDirectory => !IsEmpty && System.IO.Directory.Exists(FullPath);

    public System.IO.Stream OpenStream(System.IO.FileMode mode) => new System.IO.FileStream(FullPath, mode);

    public System.DateTime FileCreationTimeUtc => System.IO.File.GetCreationTimeUtc(FullPath);

    public System.IO.Stream OpenStream(System.IO.FileMode mode, System.IO.FileAccess access, System.IO.FileShare share) =>
      new System.IO.FileStream(FullPath, mode, access, share);

    /// <summary>What the path names on disk now.</summary>
    public Existence Exists => ExistsFile ? Existence.File : ExistsDirectory ? Existence.Directory : Existence.Missing;

    /// <summary>The drive letter of a Windows path (upper case), or the path's first character (the root) elsewhere.</summary>
    public char GetDriveName() => IsEmpty ? '\0' : FullPath.Length > 1 && FullPath[1] == ':' ? char.ToUpperInvariant(FullPath[0]) : FullPath[0];

    public FileSystemPath Combine(string relativePath)
    {
      if (string.IsNullOrEmpty(relativePath)) return this;
      return TryParse(IsEmpty ? relativePath : Path.Combine(FullPath, relativePath.Replace('\\', '/')));
    }

    public static FileSystemPath operator /(FileSystemPath path, string relativePath) => path.Combine(relativePath);
    public static FileSystemPath operator /(FileSystemPath path, RelativePath relativePath) => path.Combine(relativePath.FullPath);

    public void CreateDirectory() => System.IO.Directory.CreateDirectory(FullPath);
    public void DeleteFile() => File.Delete(FullPath);
    public void CopyFile(FileSystemPath destination, bool overwrite) => File.Copy(FullPath, destination.FullPath, overwrite);
    public void MoveFile(FileSystemPath destination, bool overwrite) => File.Move(FullPath, destination.FullPath, overwrite);

    /// <summary>Deletes the file or the folder with all it holds; nothing happens when neither exists.</summary>
    public void Delete()
    {
      if (ExistsDirectory) System.IO.Directory.Delete(FullPath, true);
      else if (!IsEmpty) File.Delete(FullPath);
    }
    public string ReadAllText() => File.ReadAllText(FullPath);
    /// <summary>The path relative to the folder; empty for the folder itself.</summary>
    public RelativePath MakeRelativeTo(FileSystemPath folder) =>
      RelativePath.Parse(Path.GetRelativePath(folder.FullPath, FullPath) is var relative && relative == "." ? "" : relative);
    /// <summary>This path relative to the prefix, which it starts with (or the whole path when it does not).</summary>
    /// <summary>Whether the path is the prefix's or one below it.</summary>
    public bool StartsWith(FileSystemPath prefix) =>
      prefix != null && !prefix.IsEmpty && (string.Equals(FullPath, prefix.FullPath, StringComparison.OrdinalIgnoreCase) ||
        FullPath.StartsWith(prefix.FullPath.TrimEnd('/') + "/", StringComparison.OrdinalIgnoreCase));

    public RelativePath RemovePrefix(FileSystemPath prefix)
    {
      if (prefix == null || prefix.IsEmpty || !FullPath.StartsWith(prefix.FullPath, StringComparison.OrdinalIgnoreCase))
        return RelativePath.Parse(FullPath);
      return RelativePath.Parse(FullPath.Substring(prefix.FullPath.Length).TrimStart('/'));
    }

    /// <summary>The same path with another extension (given with its dot).</summary>
    public FileSystemPath ChangeExtension(string extensionWithDot) => TryParse(Path.ChangeExtension(FullPath, extensionWithDot));

    public byte[] ReadAllBytes() => File.ReadAllBytes(FullPath);

    public Stream OpenFileForReading() => File.OpenRead(FullPath);

    public FileSystemPath Combine(RelativePath relativePath) => Combine(relativePath.FullPath);

    public void WriteAllText(string text)
    {
      Parent.CreateDirectory();
      File.WriteAllText(FullPath, text);
    }

    public void WriteAllBytes(byte[] bytes)
    {
      Parent.CreateDirectory();
      File.WriteAllBytes(FullPath, bytes);
    }

    public void WriteAllText(string text, System.Text.Encoding encoding)
    {
      Parent.CreateDirectory();
      File.WriteAllText(FullPath, text, encoding ?? new System.Text.UTF8Encoding(false));
    }

    public T ReadTextStream<T>(Func<TextReader, T> read)
    {
      using var reader = new StreamReader(FullPath);
      return read(reader);
    }

    public T ReadStream<T>(Func<Stream, T> read)
    {
      using var stream = File.OpenRead(FullPath);
      return read(stream);
    }

    public Stream OpenFileForWriting() => File.Create(FullPath);

    /// <summary>Opens the file and holds it open until the handle is disposed.</summary>
    public IDisposable OpenFileHandle(FileMode mode, FileAccess access, FileShare share, JetBrains.Interop.WinApi.Declarations.Constants.FileFlagsAndAttributes flags) =>
      new FileStream(FullPath, mode, access, share, 4096,
        (flags & JetBrains.Interop.WinApi.Declarations.Constants.FileFlagsAndAttributes.DeleteOnClose) != 0 ? FileOptions.DeleteOnClose : FileOptions.None);

    /// <summary>The path of a child of this folder, by its single file name.</summary>
    public FileSystemPath CombineWithShortName(string name)
    {
      if (name.IndexOfAny(new[] { '/', '\\' }) >= 0) throw new ArgumentException($"'{name}' is not a short name", nameof(name));
      return Combine(name);
    }

    public IList<FileSystemPath> GetChildFiles(string mask, PathSearchFlags flags, FileSystemPathInternStrategy internStrategy = default) =>
      (flags & PathSearchFlags.RecurseIntoSubdirectories) == 0 || !ExistsDirectory ? GetChildFiles(mask)
        : System.IO.Directory.GetFiles(FullPath, mask, System.IO.SearchOption.AllDirectories).Select(Parse).ToList();

    public IList<FileSystemPath> GetChildFiles(string mask = "*") =>
      ExistsDirectory ? System.IO.Directory.GetFiles(FullPath, mask).Select(Parse).ToList() : new List<FileSystemPath>();

    /// <summary>The files and folders in this folder; none when it does not exist.</summary>
    public IList<FileSystemPath> GetChildren(string mask = "*") =>
      ExistsDirectory ? System.IO.Directory.GetFileSystemEntries(FullPath, mask).Select(Parse).ToList() : new List<FileSystemPath>();

    public IList<FileSystemPath> GetChildDirectories(string mask = "*") =>
      ExistsDirectory ? System.IO.Directory.GetDirectories(FullPath, mask).Select(Parse).ToList() : new List<FileSystemPath>();

    /// <summary>The folders in this folder (and below it, where the flags ask to recurse).</summary>
    public IList<FileSystemPath> GetChildDirectories(string mask, PathSearchFlags flags, FileSystemPathInternStrategy internStrategy) =>
      (flags & PathSearchFlags.RecurseIntoSubdirectories) == 0 || !ExistsDirectory ? GetChildDirectories(mask)
        : System.IO.Directory.GetDirectories(FullPath, mask, System.IO.SearchOption.AllDirectories).Select(Parse).ToList();

    // The entries under this folder that match the mask, relative to it; none when the folder
    // does not exist.
    public IList<DirectoryEntryData> GetDirectoryEntries() => GetDirectoryEntries("*", 0);

    public IList<DirectoryEntryData> GetDirectoryEntries(string mask, PathSearchFlags flags)
    {
      if (!ExistsDirectory) return new List<DirectoryEntryData>();
      var option = (flags & PathSearchFlags.RecurseIntoSubdirectories) != 0 ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
      var files = (flags & PathSearchFlags.ExcludeFiles) != 0 ? Enumerable.Empty<string>() : System.IO.Directory.EnumerateFiles(FullPath, mask, option);
      var folders = (flags & PathSearchFlags.ExcludeDirectories) != 0 ? Enumerable.Empty<string>() : System.IO.Directory.EnumerateDirectories(FullPath, mask, option);
      return folders.Concat(files).Select(entry => new DirectoryEntryData(this, RelativePath.Parse(Path.GetRelativePath(FullPath, entry)))).ToList();
    }

    // Copies this folder with everything below it into the destination folder, keeping what the
    // filter (when given) refuses out.
    public void CopyDirectory(FileSystemPath destination, bool overwrite, Func<FileSystemPath, bool> filter)
    {
      destination.CreateDirectory();
      foreach (var entry in GetDirectoryEntries("*", PathSearchFlags.RecurseIntoSubdirectories))
      {
        var source = entry.GetAbsolutePath();
        if (filter != null && !filter(source)) continue;
        var target = destination.Combine(entry.RelativePath.FullPath);
        if (source.ExistsDirectory) target.CreateDirectory();
        else File.Copy(source.FullPath, target.FullPath, overwrite);
      }
    }

    public bool Equals(FileSystemPath other) => other is not null && string.Equals(FullPath, other.FullPath, StringComparison.Ordinal);
    public override bool Equals(object obj) => Equals(obj as FileSystemPath);
    public override int GetHashCode() => FullPath.GetHashCode();
    public int CompareTo(FileSystemPath other) => string.CompareOrdinal(FullPath, other?.FullPath);
    public static bool operator ==(FileSystemPath a, FileSystemPath b) => a?.Equals(b) ?? b is null;
    public static bool operator !=(FileSystemPath a, FileSystemPath b) => !(a == b);
    public override string ToString() => FullPath;
  }
}
