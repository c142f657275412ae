// Stand-in for the vendor platform's helpers of virtual file system paths.
namespace JetBrains.Util
{
  public static class VirtualFileSystemPathEx
  {
    public static bool IsValidAndExistFile(this VirtualFileSystemPath path) => path != null && path.ToNativeFileSystemPath().IsValidAndExistFile();

    /// <summary>Throws unless the path is absolute.</summary>
    public static void AssertIsAbsolute(this VirtualFileSystemPath path)
    {
      if (!path.IsAbsolute) throw new System.InvalidOperationException($"The path '{path}' is not absolute");
    }

    /// <summary>The path of the text, an empty path when it is none.</summary>
    public static VirtualFileSystemPath ParseVirtualPathSafe(this string path, IInteractionContext context) => VirtualFileSystemPath.TryParse(path, context);

    /// <summary>The path of the context's file system that the text names; throws for a text that is no path.</summary>
    public static VirtualFileSystemPath ParseVirtualPath(this string path, IInteractionContext context) => VirtualFileSystemPath.Parse(path, context);

    /// <summary>The path relative to the base folder (the path itself where it has no relative form).</summary>
    public static RelativePath TryMakeRelativeTo(this VirtualFileSystemPath path, VirtualFileSystemPath basePath) =>
      RelativePath.Parse(System.IO.Path.GetRelativePath(basePath.FullPath, path.FullPath));

    public static VirtualFileSystemPath ParseVirtualPathSafe(this string path, InteractionContext context, FileSystemPathInternStrategy internStrategy) => VirtualFileSystemPath.TryParse(path, context);

    /// <summary>The relative path that a path not rooted anywhere stands for.</summary>
    public static RelativePath AsRelative(this VirtualFileSystemPath path) => RelativePath.Parse(path.FullPath);

    public static bool IsNullOrEmpty(this VirtualFileSystemPath path) => path == null || path.IsEmpty;

    /// <summary>The size of the file in bytes, 0 for a file that does not exist.</summary>
    public static long GetFileLength(this VirtualFileSystemPath path) => System.IO.File.Exists(path.FullPath) ? new System.IO.FileInfo(path.FullPath).Length : 0;

    /// <summary>Takes the read-only attribute off the file.</summary>
    public static void EnsureWritable(this VirtualFileSystemPath path)
    {
      if (System.IO.File.Exists(path.FullPath))
        System.IO.File.SetAttributes(path.FullPath, System.IO.File.GetAttributes(path.FullPath) & ~System.IO.FileAttributes.ReadOnly);
    }

    public static string NormalizeSeparators(this VirtualFileSystemPath path, FileSystemPathEx.SeparatorStyle style = FileSystemPathEx.SeparatorStyle.Platform) => path.ToNativeFileSystemPath().NormalizeSeparators(style);
  }
}
