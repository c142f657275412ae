/*
 * Defines an RdPowerShellPackage variant that adds no fields of its own: value equality and
 * hashing over id, versions, allVersions and licenseUrl, a pretty-printed form, and static
 * Read/Write delegates for the Rd wire format. Write emits the four fields in the same order that
 * Read consumes them, so the two must be changed together. ToString reuses Print through a
 * single-line printer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Util;
using JetBrains.Serialization;

namespace JetBrains.Rider.PMC.Plugin.Model.PowerShell
{
  public sealed class RdPowerShellPackage_Unknown : RdPowerShellPackage
  {
    public RdPowerShellPackage_Unknown([NotNull] string id, [NotNull] List<string> versions, bool allVersions, [CanBeNull] string licenseUrl) : base(id, versions, allVersions, licenseUrl)
    {
    }
    #region Equals

    public override bool Equals(object obj)
    {
      // Null is never equal, and reference identity short-circuits before any field comparison.
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      // Exact runtime type must match, so an instance never equals another RdPowerShellPackage
      // subtype even when the shared fields are identical.
      if (obj.GetType() != GetType()) return false;
      return Equals((RdPowerShellPackage_Unknown) obj);
    }

    public bool Equals(RdPowerShellPackage_Unknown other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // Versions are compared element by element in order, so ["1.0","2.0"] and ["2.0","1.0"] are
      // unequal; LicenseUrl goes through static Equals so two nulls match.
      return Id == other.Id && Versions.SequenceEqual(other.Versions) && AllVersions == other.AllVersions && Equals(LicenseUrl, other.LicenseUrl);
    }

    public override int GetHashCode()
    {
      // Overflow wraps silently instead of throwing.
      unchecked
      {
        var hash = 0;
        // Starting from 0, the first step reduces to Id's hash; for example Id hash 2 followed by
        // a Versions content hash 3 gives 2*31+3 = 65.
        hash = (hash * 31) + Id.GetHashCode();
        hash = (hash * 31) + Versions.ContentHashCode();
        hash = (hash * 31) + AllVersions.GetHashCode();
        // A null LicenseUrl contributes 0, consistent with Equals treating two nulls as equal.
        hash = (hash * 31) + (LicenseUrl != null ? LicenseUrl.GetHashCode() : 0);
        return hash;
      }
    }
    #endregion
    #region Print

    public override void Print(PrettyPrinter printer)
    {
      printer.Println("RdPowerShellPackage_Unknown (");
      // Fields printed inside this block are indented one level below the header line.
      using (printer.IndentCookie())
      {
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
    #endregion

    /// <summary>
    /// ReadStringList and ReadStringNullable are looked up when the lambda runs, so their later
    /// declaration does not leave them uninitialised here.
    /// </summary>
    [PublicAPI] public static CtxReadDelegate<RdPowerShellPackage_Unknown> Read = (ctx, reader) => 
    {
      var id = reader.ReadString();
      var versions = ReadStringList(ctx, reader);
      var allVersions = reader.ReadBool();
      // LicenseUrl goes through the nullable reader, so a null written by WriteStringNullable
      // comes back as null.
      var licenseUrl = ReadStringNullable(ctx, reader);
      return new RdPowerShellPackage_Unknown(id, versions, allVersions, licenseUrl);
    };
    [PublicAPI] public static CtxReadDelegate<List<String>> ReadStringList = JetBrains.Rd.Impl.SerializersEx.List(JetBrains.Rd.Impl.Serializers.ReadString);
    [PublicAPI] public static CtxReadDelegate<String> ReadStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass(JetBrains.Rd.Impl.Serializers.ReadString);
    [PublicAPI] public static CtxWriteDelegate<RdPowerShellPackage_Unknown> Write = (ctx, writer, value) => 
    {
      writer.Write(value.Id);
      WriteStringList(ctx, writer, value.Versions);
      writer.Write(value.AllVersions);
      WriteStringNullable(ctx, writer, value.LicenseUrl);
    };
    [PublicAPI] public static CtxWriteDelegate<List<String>> WriteStringList = JetBrains.Rd.Impl.SerializersEx.List(JetBrains.Rd.Impl.Serializers.WriteString);
    [PublicAPI] public static CtxWriteDelegate<String> WriteStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass(JetBrains.Rd.Impl.Serializers.WriteString);
  }
}
