// Stand-in for the vendor platform's conversion of a text to a relative path.

namespace JetBrains.Util
{
  public static class RelativePathEx
  {
    public static RelativePath AsRelativePath(this string path) => RelativePath.Parse(path);
  }
}
