// Stand-in for the vendor platform's assembly helpers.
using System.Reflection;

namespace JetBrains.Util
{
  public static class AssemblyEx
  {
    /// <summary>The file the assembly was loaded from.</summary>
    public static FileSystemPath GetPath(this Assembly assembly) => FileSystemPath.Parse(assembly.Location);
  }
}
