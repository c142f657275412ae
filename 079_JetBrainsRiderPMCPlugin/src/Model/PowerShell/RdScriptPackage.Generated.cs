/*
 * Moves a script package's id, version and install path over the protocol as three strings, with
 * value equality over all three and a printable form for logs.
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
  /// <summary>A package whose scripts the console runs: its id, version and folder.</summary>
  public sealed class RdScriptPackage : IPrintable, IEquatable<RdScriptPackage>
  {
    [JetBrains.Annotations.NotNull] public string Id { get; private set; }
    [JetBrains.Annotations.NotNull] public string Version { get; private set; }
    [JetBrains.Annotations.NotNull] public string InstallPath { get; private set; }

    public RdScriptPackage([JetBrains.Annotations.NotNull] string id, [JetBrains.Annotations.NotNull] string version, [JetBrains.Annotations.NotNull] string installPath)
    {
      // A null passed for any of the three throws here, naming the parameter; empty strings are
      // accepted.
      if (id == null) throw new ArgumentNullException("id");
      if (version == null) throw new ArgumentNullException("version");
      if (installPath == null) throw new ArgumentNullException("installPath");
      Id = id;
      Version = version;
      InstallPath = installPath;
    }

    public static CtxReadDelegate<RdScriptPackage> Read = (ctx, reader) =>
    {
      // The strings are read in the order Write puts them: id, version, install path. Changing one
      // side alone shifts every field after it.
      var id = reader.ReadString();
      var version = reader.ReadString();
      var installPath = reader.ReadString();
      return new RdScriptPackage(id, version, installPath);
    };

    public static CtxWriteDelegate<RdScriptPackage> Write = (ctx, writer, value) =>
    {
      writer.Write(value.Id);
      writer.Write(value.Version);
      writer.Write(value.InstallPath);
    };

    public override bool Equals(object obj) => obj is RdScriptPackage other && Equals(other);
    /// <summary>
    /// Two packages are equal only when id, version and path all match by ordinal string
    /// comparison, so ids that differ only in case count as different.
    /// </summary>
    public bool Equals(RdScriptPackage other) => other != null && Id == other.Id && Version == other.Version && InstallPath == other.InstallPath;
    /// <summary>
    /// Hashes the same three fields that Equals compares, so equal packages always get equal hash
    /// codes.
    /// </summary>
    public override int GetHashCode() => HashCode.Combine(Id, Version, InstallPath);

    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdScriptPackage (");
      using (printer.IndentCookie())
      {
        printer.Print("id = "); Id.PrintEx(printer); printer.Println();
        printer.Print("version = "); Version.PrintEx(printer); printer.Println();
        printer.Print("installPath = "); InstallPath.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }

    /// <summary>
    /// Uses a single-line printer, so the nested Print layout comes out on one line.
    /// </summary>
    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
  }
}
