// Stand-in for the vendor platform's RelativePath: a path relative to some folder.
using System.IO;

namespace JetBrains.Util
{
  public sealed class RelativePath
  {
    private RelativePath(string path) { FullPath = path; }

    public static RelativePath Parse(string path) => new RelativePath(path.Replace('\\', '/'));

    public string FullPath { get; }
    public string Name => Path.GetFileName(FullPath);
    public string ExtensionNoDot => Path.GetExtension(FullPath).TrimStart('.');
    public override string ToString() => FullPath;
  }
}
