// Stand-in for the vendor platform's IPath: a path of a file system, by its name.
namespace JetBrains.Util
{
  public interface IPath
  {
    string Name { get; }
    string ExtensionNoDot { get; }
  }
}
