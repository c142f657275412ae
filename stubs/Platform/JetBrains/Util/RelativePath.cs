// Stand-in for the vendor platform's RelativePath: a path relative to some folder.
namespace JetBrains.Util
{
  public readonly struct RelativePath
  {
    private RelativePath(string path) { Path = path; }
    public string Path { get; }
    public static explicit operator RelativePath(string path) => new RelativePath(path);
    public override string ToString() => Path;
  }
}
