// Stand-in for the vendor platform's RelativePath: a path relative to some folder.
using System.IO;

namespace JetBrains.Util
{
  public sealed class RelativePath
  {
    private RelativePath(string path) { FullPath = path; }

    public static RelativePath Parse(string path) => new RelativePath(path.Replace('\\', '/'));
    /// <summary>The relative path of the text; the empty path for none, or for a rooted path.</summary>
    public static RelativePath TryParse(string path) =>
      string.IsNullOrWhiteSpace(path) || System.IO.Path.IsPathRooted(path) ? Empty : Parse(path.Trim());
    public bool IsEmpty => FullPath.Length == 0;
    public static readonly RelativePath Empty = new RelativePath("");
    public static explicit operator RelativePath(string path) => Parse(path);

    public string FullPath { get; }
    public string Path => FullPath;
    public string Name => System.IO.Path.GetFileName(FullPath);
    public string ExtensionNoDot => System.IO.Path.GetExtension(FullPath).TrimStart('.');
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
