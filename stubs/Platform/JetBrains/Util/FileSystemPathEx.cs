// Stand-in for the vendor platform's extension methods on FileSystemPath that also take a null
// path.
using System;
namespace JetBrains.Util
{
  public static class FileSystemPathEx
  {
    public static bool IsNullOrEmpty(this FileSystemPath path) => path == null || path.IsEmpty;
    public static bool IsValidAndExistFile(this FileSystemPath path) => path != null && path.IsValidOnCurrentOS && path.ExistsFile;

    public static FileSystemPath Combine(Environment.SpecialFolder folder, RelativePath relativePath) =>
      FileSystemPath.Parse(Environment.GetFolderPath(folder)).Combine(relativePath.Path);

    /// <summary>The file's text, with the encoding its byte order mark names (UTF-8 without one).</summary>
    public static (string Text, System.Text.Encoding Encoding) ReadAllText2(this FileSystemPath path)
    {
      using var reader = new System.IO.StreamReader(path.FullPath, System.Text.Encoding.UTF8, true);
      var text = reader.ReadToEnd();
      return (text, reader.CurrentEncoding);
    }

    /// <summary>The file of the assembly.</summary>
    public static VirtualFileSystemPath GetPath(System.Reflection.Assembly assembly) => VirtualFileSystemPath.Parse(assembly.Location, InteractionContext.Local);

    public static FileSystemPath ToFileSystemPath(this Environment.SpecialFolder folder) => FileSystemPath.Parse(Environment.GetFolderPath(folder));
  }
}
