// Stand-in for the vendor platform's extension methods on FileSystemPath that also take a null
// path.
using System;
namespace JetBrains.Util
{
  public static class FileSystemPathEx
  {
    public static bool IsNullOrEmpty(this FileSystemPath path) => path == null || path.IsEmpty;

    /// <summary>The path on the local machine as a path of the virtual file system.</summary>
    public static VirtualFileSystemPath ToVirtualFileSystemPath(this FileSystemPath path) => VirtualFileSystemPath.Parse(path.FullPath, InteractionContext.Local);

    /// <summary>Which separator a path is written with.</summary>
    public enum SeparatorStyle { Platform, Unix, Windows, Unchanged, Interim }

    /// <summary>The full path written with the separators of the style.</summary>
    public static string NormalizeSeparators(this FileSystemPath path, SeparatorStyle style = SeparatorStyle.Platform) => style switch
    {
      SeparatorStyle.Unix => path.FullPath.Replace('\\', '/'),
      SeparatorStyle.Windows => path.FullPath.Replace('/', '\\'),
      SeparatorStyle.Unchanged => path.FullPath,
      _ => path.FullPath.Replace(System.IO.Path.DirectorySeparatorChar == '/' ? '\\' : '/', System.IO.Path.DirectorySeparatorChar)
    };

    public static string NormalizeSeparators(VirtualFileSystemPath path, SeparatorStyle style = SeparatorStyle.Platform) => path.ToNativeFileSystemPath().NormalizeSeparators(style);

    /// <summary>Whether the path is the other path or one of its parent folders.</summary>
    public static bool IsPrefixOf(this FileSystemPath path, FileSystemPath other)
    {
      for (var current = other; current != null && !current.IsEmpty; current = current.Parent)
        if (current == path) return true;
      return false;
    }

    /// <summary>The full path, in quotes where it holds a space.</summary>
    /// <summary>The path with the separators of the platform this runs on.</summary>
    public static string PathWithCurrentPlatformSeparators(this FileSystemPath path) => path.NormalizeSeparators(SeparatorStyle.Platform);

    public static string QuoteIfNeeded(this FileSystemPath path) => path.FullPath.Contains(' ') ? $"\"{path.FullPath}\"" : path.FullPath;

    /// <summary>The root folder of the path (a drive, or "/").</summary>
    public static FileSystemPath GetRootDir(this FileSystemPath path) => FileSystemPath.Parse(System.IO.Path.GetPathRoot(path.FullPath));
    public static bool IsValidAndExistFile(this FileSystemPath path) => path != null && path.IsValidOnCurrentOS && path.ExistsFile;

    public static FileSystemPath Combine(Environment.SpecialFolder folder, string relativePath) => Combine(folder, RelativePath.Parse(relativePath));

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

    public static FileSystemPath Combine(this FileSystemPath path, string relativePath, FileSystemPathInternStrategy internStrategy) => path.Combine(relativePath);

    /// <summary>Writes the file through the writer, which no other may write to meanwhile.</summary>
    public static void WriteTextStreamDenyWrite(this FileSystemPath path, Action<System.IO.TextWriter> write)
    {
      path.Parent.CreateDirectory();
      using var stream = new System.IO.FileStream(path.FullPath, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Read);
      using var writer = new System.IO.StreamWriter(stream);
      write(writer);
    }

    /// <summary>The path with the separators of the style: slashes for Unix, backslashes for Windows and Interim.</summary>
    public static string NormalizeSeparators(this string path, SeparatorStyle style) =>
      style == SeparatorStyle.Unix ? path.Replace('\\', '/') : style == SeparatorStyle.Unchanged || style == SeparatorStyle.Platform ? path : path.Replace('/', '\\');
  }
}
