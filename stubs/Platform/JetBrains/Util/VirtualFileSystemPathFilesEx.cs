// Stand-in for the vendor platform's file operations on a path of the file system.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace JetBrains.Util
{
  public static class VirtualFileSystemPathFilesEx
  {
    public static void WriteAllText(this VirtualFileSystemPath path, string text) => path.ToNativeFileSystemPath().WriteAllText(text);
    public static void WriteAllText(this VirtualFileSystemPath path, string text, System.Text.Encoding encoding) => path.ToNativeFileSystemPath().WriteAllText(text, encoding);

    /// <summary>The file's text, with the encoding its byte order mark names (UTF-8 without one).</summary>
    public static (string Text, System.Text.Encoding Encoding) ReadAllText2(this VirtualFileSystemPath path) => path.ToNativeFileSystemPath().ReadAllText2();

    /// <summary>When the file was last written (UTC).</summary>
    extension(VirtualFileSystemPath path)
    {
      public System.DateTime FileModificationTimeUtc => File.GetLastWriteTimeUtc(path.FileAccessPath);
    }

    public static void ReadTextStream(this VirtualFileSystemPath path, System.Action<TextReader> read)
    {
      using var reader = new StreamReader(path.FileAccessPath);
      read(reader);
    }

    public static IList<VirtualFileSystemPath> GetChildFiles(this VirtualFileSystemPath path, string mask = "*", PathSearchFlags flags = 0) =>
      !Directory.Exists(path.FullPath)
        ? new List<VirtualFileSystemPath>()
        : Directory.EnumerateFiles(path.FullPath, mask, (flags & PathSearchFlags.RecurseIntoSubdirectories) != 0 ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)
          .Select(file => VirtualFileSystemPath.Parse(file, path.InteractionContext)).ToList();

  }
}
