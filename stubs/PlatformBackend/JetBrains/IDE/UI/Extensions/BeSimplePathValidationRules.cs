// Stand-in for the vendor platform's BeSimplePathValidationRules: the rules that a path chosen on an
// options page is checked by.
using System;
using JetBrains.Util;

namespace JetBrains.IDE.UI.Extensions
{
  public static class BeSimplePathValidationRules
  {
    /// <summary>The path names a file that exists.</summary>
    public static readonly Func<FileSystemPath, bool> IsFileExist = path => path != null && path.ExistsFile;

    /// <summary>The path names a file that exists (a rule that joins others with |).</summary>
    public static readonly Rule FileMustExist = new(path => path != null && path.ExistsFile);

    /// <summary>The path names a folder that exists.</summary>
    public static readonly Rule DirectoryMustExist = new(path => path != null && path.ExistsDirectory);

    /// <summary>A rule of a path; two joined with | hold where either holds.</summary>
    public sealed class Rule
    {
      private readonly Func<FileSystemPath, bool> myCheck;
      public Rule(Func<FileSystemPath, bool> check) { myCheck = check; }
      public static Rule operator |(Rule first, Rule second) => new(path => first.myCheck(path) || second.myCheck(path));
      public static implicit operator Func<FileSystemPath, bool>(Rule rule) => rule.myCheck;
    }
    /// <summary>The path names a file or a folder that exists.</summary>
    public static readonly Func<FileSystemPath, bool> MustBeExisting = path => path != null && path.Exists != FileSystemPath.Existence.Missing;

    /// <summary>The path is not a file or folder that is read-only.</summary>
    public static readonly Func<FileSystemPath, bool> IsNotReadOnly = path =>
      path != null && (path.Exists == FileSystemPath.Existence.Missing ||
                       (System.IO.File.GetAttributes(path.FullPath) & System.IO.FileAttributes.ReadOnly) == 0);

    /// <summary>The nearest folder of the path that exists can be written to.</summary>
    public static readonly Func<FileSystemPath, bool> CanWrite = path =>
    {
      var folder = path;
      while (folder != null && !folder.IsEmpty && !folder.ExistsDirectory) folder = folder.Parent;
      if (folder == null || folder.IsEmpty) return false;
      try
      {
        var probe = System.IO.Path.Combine(folder.FullPath, System.IO.Path.GetRandomFileName());
        System.IO.File.WriteAllBytes(probe, Array.Empty<byte>());
        System.IO.File.Delete(probe);
        return true;
      }
      catch (Exception)
      {
        return false;
      }
    };

    /// <summary>The root of the path (its drive, or / ) exists.</summary>
    public static readonly Func<FileSystemPath, bool> RootDirectoryExists = path =>
      path != null && !path.IsEmpty && System.IO.Path.IsPathRooted(path.FullPath) &&
      System.IO.Directory.Exists(System.IO.Path.GetPathRoot(path.FullPath));
  }
}
