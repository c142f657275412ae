// Stand-in for the vendor platform's FileSystemDefinition: file-system helpers.
using System;

namespace JetBrains.Util
{
  public static class FileSystemDefinition
  {
    /// <summary>The characters that separate the parts of a path.</summary>
    public static readonly char[] SeparatorChars = { '/', '\\' };

    /// <summary>The path of this machine's file system that the text names.</summary>
    public static FileSystemPath Parse(string path) => FileSystemPath.Parse(path);
    public static readonly string DirectorySeparatorString = System.IO.Path.DirectorySeparatorChar.ToString();
    public static readonly string AltDirectorySeparatorString = System.IO.Path.AltDirectorySeparatorChar.ToString();

    /// <summary>The folder of temporary files.</summary>
    public static FileSystemPath GetTempPath() => FileSystemPath.Parse(System.IO.Path.GetTempPath());

    /// <summary>How paths of this machine's file system compare: without case on Windows only.</summary>
    public static StringComparison PathStringComparison => OperatingSystem.IsWindows() ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;

    /// <summary>The separator of paths on the machine of the context (this one).</summary>
    public static string GetPathSeparator(IInteractionContext context) => System.IO.Path.DirectorySeparatorChar.ToString();

    /// <summary>Creates a new empty folder (in the folder of temporary files where none is given), deleted with the lifetime.</summary>
    public static FileSystemPath CreateTemporaryDirectory(JetBrains.Lifetimes.Lifetime lifetime, FileSystemPath parent)
    {
      var directory = (parent ?? GetTempPath()).Combine("tmp" + Guid.NewGuid().ToString("N").Substring(0, 8));
      System.IO.Directory.CreateDirectory(directory.FullPath);
      lifetime.OnTermination(() => { try { System.IO.Directory.Delete(directory.FullPath, true); } catch (System.IO.IOException) { } });
      return directory;
    }

    /// <summary>Creates an empty file of a new name in the folder (the temporary folder when none is given).</summary>
    public static FileSystemPath CreateTemporaryFile(FileSystemPath folder, string extension) =>
      CreateTemporaryFile(folder ?? FileSystemPath.Parse(System.IO.Path.GetTempPath()), extension, "");

    /// <summary>Creates an empty file of a new name (the prefix, a unique part, the extension) in the folder.</summary>
    public static FileSystemPath CreateTemporaryFile(FileSystemPath folder, string extension, string prefix)
    {
      folder ??= GetTempPath();
      System.IO.Directory.CreateDirectory(folder.FullPath);
      while (true)
      {
        var file = folder.Combine(prefix + Guid.NewGuid().ToString("N").Substring(0, 8) + extension);
        try
        {
          using (new System.IO.FileStream(file.FullPath, System.IO.FileMode.CreateNew)) { }
          return file;
        }
        catch (System.IO.IOException) when (System.IO.File.Exists(file.FullPath))
        {
        }
      }
    }
  }
}
