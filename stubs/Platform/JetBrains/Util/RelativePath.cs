// Stand-in for the vendor platform's RelativePath: a path relative to some folder.
using System.IO;

namespace JetBrains.Util
{
  public sealed class RelativePath
  {
    public RelativePath(string path) { FullPath = (path ?? "").Replace('\\', '/'); }

    public static RelativePath Parse(string path) => new RelativePath(path.Replace('\\', '/'));
    /// <summary>The relative path of the text; the empty path for none, or for a rooted path.</summary>
    public static RelativePath TryParse(string path) =>
      string.IsNullOrWhiteSpace(path) || System.IO.Path.IsPathRooted(path) ? Empty : Parse(path.Trim());
    public bool IsEmpty => FullPath.Length == 0;
    /// <summary>The names of the path's folders and file, in order.</summary>
    public System.Collections.Generic.IEnumerable<string> Components => FullPath.Split('/', System.StringSplitOptions.RemoveEmptyEntries);
    public static readonly RelativePath Empty = new RelativePath("");
    public static implicit operator RelativePath(string path) => Parse(path);

    /// <summary>The path as given, its separators made canonical.</summary>
    public static RelativePath CreateByCanonicalPath(string path) => Parse(path);

    public static RelativePath operator /(RelativePath path, string name) => path.Combine(Parse(name));
    public static RelativePath operator /(RelativePath path, RelativePath other) => path.Combine(other);

    /// <summary>The path with its extension replaced by the one given (without a dot).</summary>
    public RelativePath ChangeExtension(string extension) => Parse(System.IO.Path.ChangeExtension(FullPath, extension));

    /// <summary>The path without its first name (empty for a path of one name).</summary>
    public RelativePath RemoveFirstComponent()
    {
      var slash = FullPath.IndexOf('/');
      return slash < 0 ? Empty : Parse(FullPath.Substring(slash + 1));
    }

    public string FullPath { get; }
    public string Path => FullPath;
    public string Name => System.IO.Path.GetFileName(FullPath);
    public string ExtensionNoDot => System.IO.Path.GetExtension(FullPath).TrimStart('.');
    public string ExtensionWithDot => System.IO.Path.GetExtension(FullPath);
    public string NameWithoutExtension => System.IO.Path.GetFileNameWithoutExtension(FullPath);
    public override string ToString() => FullPath;
    public override bool Equals(object obj) => obj is RelativePath other && other.FullPath == FullPath;
    public override int GetHashCode() => FullPath.GetHashCode();

    /// <summary>The path with the other appended.</summary>
    public RelativePath Combine(RelativePath other) => IsEmpty ? other : other.IsEmpty ? this : Parse(FullPath + "/" + other.FullPath);

    /// <summary>The folder that holds the path, empty for a path of one name.</summary>
    public RelativePath Parent => Parse(System.IO.Path.GetDirectoryName(FullPath) ?? "");

    public string NormalizeSeparators(FileSystemPathEx.SeparatorStyle style) =>
      style == FileSystemPathEx.SeparatorStyle.Windows ? FullPath.Replace('/', '\\') : FullPath;
  }
}
