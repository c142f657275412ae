/*
 * Package entry that extends RdPowerShellPackage with a required project name. The base
 * constructor validates id and versions before ProjectName is checked. Equality and the hash cover
 * ProjectName together with every base field. On the wire, the base fields come first in the base
 * class's order and ProjectName comes last. The constructor takes projectName first, so Read
 * reorders the values when building the object.
 */
using JetBrains.Collections;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Util;
using JetBrains.Serialization;
using JetBrains.Rd.Reflection;
using JetBrains.Threading;
using JetBrains.Rider.PMC.Plugin;
using JetBrains.Rider.PMC.Plugin.Model;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Rider.PMC.Plugin.Model.PowerShell
{
  /// <summary>
  /// <p>Generated from: <i>rd\PowerShell\Model\RdPowerShellPackage.kt</i></p>
  /// </summary>
  public sealed class RdPowerShellInstalledPackage : RdPowerShellPackage
  {
    //fields
    [NotNull]
    public string ProjectName {get; private set;}
    //constructors
    public RdPowerShellInstalledPackage([NotNull] string projectName, [NotNull] string id, [NotNull] List<string> versions, bool allVersions, [CanBeNull] string licenseUrl) : base(id, versions, allVersions, licenseUrl)
    {
      // The base constructor has already run at this point, so a null id or versions throws before
      // a null projectName is noticed.
      if (projectName == null) throw new System.ArgumentNullException("projectName");
      ProjectName = projectName;
    }
    //methods
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      // Through Equals(object), an installed package is never equal to a plain RdPowerShellPackage
      // with the same fields, because each side's runtime type is compared.
      if (obj.GetType() != GetType()) return false;
      return Equals((RdPowerShellInstalledPackage) obj);
    }
    
    public bool Equals(RdPowerShellInstalledPackage other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      return 
        Equals(ProjectName, other.ProjectName) && 
        Equals(Id, other.Id) && 
        Versions.SequenceEqual(other.Versions) && 
        Equals(AllVersions, other.AllVersions) && 
        Equals(LicenseUrl, other.LicenseUrl);
    }
    
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        hash = hash * 31 + ProjectName.GetHashCode();
        hash = hash * 31 + Id.GetHashCode();
        // Pairs with the SequenceEqual comparison in Equals. If one is changed, the other must be
        // changed as well.
        hash = hash * 31 + Versions.ContentHashCode();
        hash = hash * 31 + AllVersions.GetHashCode();
        // A null LicenseUrl adds 0, which matches Equals, where two null URLs count as equal.
        hash = hash * 31 + (LicenseUrl != null ? LicenseUrl.GetHashCode() : 0);
        return hash;
      }
    }
    
    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    /// <summary>
    /// Overrides the base's virtual Print, so printing through an RdPowerShellPackage reference
    /// still shows projectName.
    /// </summary>
    public override void Print(PrettyPrinter printer)
    {
      printer.Println("RdPowerShellInstalledPackage (");
      using (printer.IndentCookie()) {
        printer.Print("projectName = "); ProjectName.PrintEx(printer); printer.Println();
        printer.Print("id = "); Id.PrintEx(printer); printer.Println();
        printer.Print("versions = "); Versions.PrintEx(printer); printer.Println();
        printer.Print("allVersions = "); AllVersions.PrintEx(printer); printer.Println();
        printer.Print("licenseUrl = "); LicenseUrl.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    //contexts
    //threading
    //serializer.Read
    public static new CtxReadDelegate<RdPowerShellInstalledPackage> Read = (ctx, reader) =>
    {
      // The first four reads mirror RdPowerShellPackage.Read, so the base fields have the same
      // layout in both types.
      var id = reader.ReadString();
      var versions = ReadStringList(ctx, reader);
      var allVersions = reader.ReadBool();
      var licenseUrl = ReadStringNullable(ctx, reader);
      // ProjectName is read last to match Write, but it is passed first because it is the
      // constructor's first parameter.
      var projectName = reader.ReadString();
      var _result = new RdPowerShellInstalledPackage(projectName, id, versions, allVersions, licenseUrl);
      return _result;
    };
    
    //serializer.Write
    public static new CtxWriteDelegate<RdPowerShellInstalledPackage> Write = (ctx, writer, value) =>
    {
      writer.Write(value.Id);
      WriteStringList(ctx, writer, value.Versions);
      writer.Write(value.AllVersions);
      WriteStringNullable(ctx, writer, value.LicenseUrl);
      // Written after the base fields. Moving it also requires moving the read in Read.
      writer.Write(value.ProjectName);
    };
    
    //virtual serializers
    //custom serializers
    public static new CtxReadDelegate<List<string>> ReadStringList = Serializers.ReadString.List();
    /// <summary>
    /// Declared with new, so these delegates hide the base class's same-named fields. The Read and
    /// Write lambdas in this class resolve to these.
    /// </summary>
    public static new CtxWriteDelegate<List<string>> WriteStringList = Serializers.WriteString.List();
    public static new CtxReadDelegate<string> ReadStringNullable = Serializers.ReadString.NullableClass();
    public static new CtxWriteDelegate<string> WriteStringNullable = Serializers.WriteString.NullableClass();
  }
}
