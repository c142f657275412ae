/*
 * Package description with a required id, a required list of version strings, an AllVersions flag
 * and an optional LicenseUrl. The class is not sealed. RdPowerShellInstalledPackage extends it and
 * reuses the same field order on the wire. The Read and Write delegates are declared with new to
 * hide RdPowerShellOutputType's polymorphic ones. Those delegates are built from the list and
 * nullable-string helpers at the bottom of the class.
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
  public class RdPowerShellPackage : RdPowerShellOutputType
  {
    //fields
    [NotNull]
    public string Id {get; private set;}
    [NotNull]
    public List<string> Versions {get; private set;}
    public bool AllVersions {get; private set;}
    /// <summary>
    /// LicenseUrl is the only optional member. It hashes to 0 when null and is written through
    /// WriteStringNullable.
    /// </summary>
    [CanBeNull]
    public string LicenseUrl {get; private set;}
    //constructors
    public RdPowerShellPackage([NotNull] string id, [NotNull] List<string> versions, bool allVersions, [CanBeNull] string licenseUrl)
    {
      if (id == null) throw new System.ArgumentNullException("id");
      // versions must be non-null, but an empty list is accepted.
      if (versions == null) throw new System.ArgumentNullException("versions");
      Id = id;
      // The caller's list reference is stored as is. Later changes made through that reference
      // alter Versions and the results of Equals and GetHashCode.
      Versions = versions;
      AllVersions = allVersions;
      LicenseUrl = licenseUrl;
    }
    //methods
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      // Both sides have already passed the same exact-type check, so this overload compares the
      // base fields only after the runtime types are confirmed equal.
      return Equals((RdPowerShellPackage) obj);
    }
    
    public bool Equals(RdPowerShellPackage other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // Versions are compared element by element in order. The other values are compared with the
      // static object.Equals, which treats two null LicenseUrl values as equal.
      return 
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
        hash = hash * 31 + Id.GetHashCode();
        hash = hash * 31 + Versions.ContentHashCode();
        // bool.GetHashCode returns 1 for true and 0 for false, so the flag adds 1 or 0 at this
        // step.
        hash = hash * 31 + AllVersions.GetHashCode();
        // A null URL adds 0. For example, with a prior hash of h, the result is h*31 when
        // LicenseUrl is null.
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
    /// Virtual, so ToString on a subclass instance runs the subclass's Print through this class's
    /// ToString.
    /// </summary>
    public virtual void Print(PrettyPrinter printer)
    {
      printer.Println("RdPowerShellPackage (");
      using (printer.IndentCookie()) {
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
    public static new CtxReadDelegate<RdPowerShellPackage> Read = (ctx, reader) =>
    {
      // The field order is id, versions, AllVersions, LicenseUrl. It must match Write and the
      // base-field part of RdPowerShellInstalledPackage.Read.
      var id = reader.ReadString();
      var versions = ReadStringList(ctx, reader);
      var allVersions = reader.ReadBool();
      var licenseUrl = ReadStringNullable(ctx, reader);
      var _result = new RdPowerShellPackage(id, versions, allVersions, licenseUrl);
      return _result;
    };
    
    //serializer.Write
    public static new CtxWriteDelegate<RdPowerShellPackage> Write = (ctx, writer, value) =>
    {
      // Same order as Read. The list and the nullable string go through the helper delegates
      // declared below.
      writer.Write(value.Id);
      WriteStringList(ctx, writer, value.Versions);
      writer.Write(value.AllVersions);
      WriteStringNullable(ctx, writer, value.LicenseUrl);
    };
    
    //virtual serializers
    //custom serializers
    public static CtxReadDelegate<List<string>> ReadStringList = Serializers.ReadString.List();
    /// <summary>
    /// Built from Rd's Serializers.WriteString with List and NullableClass. Read and Write use
    /// these for Versions and LicenseUrl.
    /// </summary>
    public static CtxWriteDelegate<List<string>> WriteStringList = Serializers.WriteString.List();
    public static CtxReadDelegate<string> ReadStringNullable = Serializers.ReadString.NullableClass();
    public static CtxWriteDelegate<string> WriteStringNullable = Serializers.WriteString.NullableClass();
  }
}
