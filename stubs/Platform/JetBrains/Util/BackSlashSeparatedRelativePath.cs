// Stand-in for the vendor platform's BackSlashSeparatedRelativePath: a relative path written with
// backslashes, such as a registry key.
namespace JetBrains.Util
{
  public readonly struct BackSlashSeparatedRelativePath
  {
    private BackSlashSeparatedRelativePath(string path) { Path = path; }
    public string Path { get; }
    public static explicit operator BackSlashSeparatedRelativePath(string path) => new BackSlashSeparatedRelativePath(path);
    public override string ToString() => Path;
  }
}
