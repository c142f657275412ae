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
  }
}
