// Stand-in for the vendor platform's VirtualFileSystemPathExtensions: paths of a context's file system
// parsed from text.
namespace JetBrains.Util
{
  public static class VirtualFileSystemPathExtensions
  {
    /// <summary>The path of the text, an empty path when it is none.</summary>
    public static VirtualFileSystemPath ParseVirtualPathSafe(string path, IInteractionContext context) => VirtualFileSystemPath.TryParse(path, context);
  }
}
