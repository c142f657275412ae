// Stand-in for the vendor platform's BeSimplePathValidationRules: the rules that a path chosen on an
// options page is checked by.
using System;
using JetBrains.Util;

namespace JetBrains.IDE.UI.Options
{
  public static class BeSimplePathValidationRules
  {
    /// <summary>The path names a file that exists.</summary>
    public static readonly Func<FileSystemPath, bool> IsFileExist = path => path != null && path.ExistsFile;

    /// <summary>The path names a file or a folder that exists.</summary>
    public static readonly Func<FileSystemPath, bool> MustBeExisting = path => path != null && path.Exists != FileSystemPath.Existence.Missing;
  }
}
