/*
 * Extends the base package type with a description and a project name. The base part carries the
 * id, the version list, the all-versions flag and an optional license URL. On the wire the base
 * fields come first and the two new strings last, and Read and Write must keep that order.
 * Equality compares all six fields, with the versions compared element by element. The hash uses
 * only the list's count, so equal objects always hash alike.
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
  /// <summary>A package of a project that has updates: its newer versions, description and project.</summary>
  public sealed class RdPowerShellUpdatePackage : RdPowerShellPackage
  {
    [JetBrains.Annotations.NotNull] public string Description { get; private set; }
    [JetBrains.Annotations.NotNull] public string ProjectName { get; private set; }

    /// <summary>
    /// The base constructor runs first, and only then are description and projectName checked for
    /// null.
    /// </summary>
    public RdPowerShellUpdatePackage([JetBrains.Annotations.NotNull] string description, [JetBrains.Annotations.NotNull] string projectName, [JetBrains.Annotations.NotNull] string id,
      [JetBrains.Annotations.NotNull] List<string> versions, bool allVersions, [JetBrains.Annotations.CanBeNull] string licenseUrl) : base(id, versions, allVersions, licenseUrl)
    {
      if (description == null) throw new ArgumentNullException("description");
      if (projectName == null) throw new ArgumentNullException("projectName");
      Description = description;
      ProjectName = projectName;
    }

    /// <summary>
    /// The wire order is id, versions, the all-versions flag, the nullable license URL,
    /// description, then projectName. It differs from the constructor's parameter order.
    /// </summary>
    public new static CtxReadDelegate<RdPowerShellUpdatePackage> Read = (ctx, reader) =>
    {
      var id = reader.ReadString();
      var versions = ReadStringList(ctx, reader);
      var allVersions = reader.ReadBool();
      // Only the license URL is read as nullable, matching its CanBeNull parameter.
      var licenseUrl = ReadStringNullable(ctx, reader);
      var description = reader.ReadString();
      var projectName = reader.ReadString();
      return new RdPowerShellUpdatePackage(description, projectName, id, versions, allVersions, licenseUrl);
    };

    /// <summary>
    /// Mirrors Read field for field. Any reordering here has to be made in Read as well.
    /// </summary>
    public new static CtxWriteDelegate<RdPowerShellUpdatePackage> Write = (ctx, writer, value) =>
    {
      writer.Write(value.Id);
      WriteStringList(ctx, writer, value.Versions);
      writer.Write(value.AllVersions);
      WriteStringNullable(ctx, writer, value.LicenseUrl);
      writer.Write(value.Description);
      writer.Write(value.ProjectName);
    };

    /// <summary>
    /// SequenceEqual makes version order matter, so ["1.0","2.0"] and ["2.0","1.0"] are not equal.
    /// </summary>
    public override bool Equals(object obj) => obj is RdPowerShellUpdatePackage other && Description == other.Description && ProjectName == other.ProjectName
      && Id == other.Id && Versions.SequenceEqual(other.Versions) && AllVersions == other.AllVersions && LicenseUrl == other.LicenseUrl;
    /// <summary>
    /// Hashes Versions.Count instead of the versions themselves. So ["1.0"] and ["2.0"] hash alike
    /// while being unequal, which is still consistent with Equals.
    /// </summary>
    public override int GetHashCode() => HashCode.Combine(Description, ProjectName, Id, Versions.Count, AllVersions, LicenseUrl);

    /// <summary>
    /// Overrides the base Print so that this type's name and its two extra fields appear in the
    /// output.
    /// </summary>
    public override void Print(PrettyPrinter printer)
    {
      printer.Println("RdPowerShellUpdatePackage (");
      using (printer.IndentCookie())
      {
        printer.Print("description = "); Description.PrintEx(printer); printer.Println();
        printer.Print("projectName = "); ProjectName.PrintEx(printer); printer.Println();
        printer.Print("id = "); Id.PrintEx(printer); printer.Println();
        printer.Print("versions = "); Versions.PrintEx(printer); printer.Println();
        printer.Print("allVersions = "); AllVersions.PrintEx(printer); printer.Println();
        printer.Print("licenseUrl = "); LicenseUrl.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }

    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
  }
}
