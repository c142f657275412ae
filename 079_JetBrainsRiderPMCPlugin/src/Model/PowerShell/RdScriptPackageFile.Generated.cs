/*
 * Moves one script file of a package, its path and target framework, over the protocol as two
 * strings, with value equality and a printable form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Collections;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Util;
using JetBrains.Serialization;

namespace JetBrains.Rider.PMC.Plugin.Model.PowerShell
{
  /// <summary>A file of a package's scripts, with the framework it is for.</summary>
  public sealed class RdScriptPackageFile : IPrintable, IEquatable<RdScriptPackageFile>
  {
    [JetBrains.Annotations.NotNull] public string Path { get; private set; }
    [JetBrains.Annotations.NotNull] public string TargetFramework { get; private set; }

    public RdScriptPackageFile([JetBrains.Annotations.NotNull] string path, [JetBrains.Annotations.NotNull] string targetFramework)
    {
      // Both strings must be non-null; a null throws ArgumentNullException naming the parameter,
      // while empty strings pass.
      if (path == null) throw new ArgumentNullException("path");
      if (targetFramework == null) throw new ArgumentNullException("targetFramework");
      Path = path;
      TargetFramework = targetFramework;
    }

    public static CtxReadDelegate<RdScriptPackageFile> Read = (ctx, reader) =>
    {
      // Path is read before target framework, the order Write uses. Both are strings, so swapping
      // the order on one side alone would not fail but would silently swap the values.
      var path = reader.ReadString();
      var targetFramework = reader.ReadString();
      return new RdScriptPackageFile(path, targetFramework);
    };

    public static CtxWriteDelegate<RdScriptPackageFile> Write = (ctx, writer, value) =>
    {
      writer.Write(value.Path);
      writer.Write(value.TargetFramework);
    };

    public override bool Equals(object obj) => obj is RdScriptPackageFile other && Equals(other);
    /// <summary>
    /// Compares path and framework with ordinal string equality, so paths that differ only in case
    /// or in separators count as different files here.
    /// </summary>
    public bool Equals(RdScriptPackageFile other) => other != null && Path == other.Path && TargetFramework == other.TargetFramework;
    public override int GetHashCode() => HashCode.Combine(Path, TargetFramework);

    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdScriptPackageFile (");
      using (printer.IndentCookie())
      {
        printer.Print("path = "); Path.PrintEx(printer); printer.Println();
        printer.Print("targetFramework = "); TargetFramework.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }

    /// <summary>
    /// Flattens the multi-line Print output onto a single line.
    /// </summary>
    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
  }
}
