// Stand-in for the vendor platform's extension methods on the system's special folders.
using System;

namespace JetBrains.Util.Util
{
  public static class SpecialFolderEx
  {
    /// <summary>The path of the relative path in the special folder.</summary>
    public static FileSystemPath Combine(this Environment.SpecialFolder folder, string relativePath) =>
      FileSystemPath.Parse(Environment.GetFolderPath(folder)).Combine(relativePath);
  }
}
