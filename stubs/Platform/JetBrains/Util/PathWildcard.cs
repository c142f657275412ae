// Stand-in for the vendor platform's PathWildcard: a file-name pattern with * and ?.
namespace JetBrains.Util
{
  public sealed class PathWildcard
  {
    public PathWildcard(string pattern) { Pattern = pattern; }
    public string Pattern { get; }
    public override string ToString() => Pattern;
  }
}
