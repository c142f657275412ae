/*
 * Defines the remote variant of RdPowerShellPackage, which carries a required Description in
 * addition to the base id, versions, allVersions and licenseUrl. Equality, hashing and printing
 * all include Description first. The static Write delegate sends the four base fields and then
 * Description, and Read consumes them in that same order before calling the constructor. The wire
 * order differs from the constructor's parameter order, where description comes first.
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
  public sealed class RdPowerShellRemotePackage : RdPowerShellPackage
  {
    [NotNull] public string Description { get; private set; }
    public RdPowerShellRemotePackage([NotNull] string description, [NotNull] string id, [NotNull] List<string> versions, bool allVersions, [CanBeNull] string licenseUrl) : base(id, versions, allVersions, licenseUrl)
    {
      // Only description is checked here; the remaining arguments are passed on to the base
      // constructor unchanged.
      if (description == null) throw new System.ArgumentNullException("description");
      Description = description;
    }
    #region Equals

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      // An Unknown package with the same base fields is still unequal because the runtime types
      // differ.
      if (obj.GetType() != GetType()) return false;
      return Equals((RdPowerShellRemotePackage) obj);
    }

    public bool Equals(RdPowerShellRemotePackage other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // Description takes part in equality, so two remote packages that differ only in description
      // are unequal.
      return Description == other.Description && Id == other.Id && Versions.SequenceEqual(other.Versions) && AllVersions == other.AllVersions && Equals(LicenseUrl, other.LicenseUrl);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // Description is hashed first, so for identical base fields each different description
        // gives a different starting value that is multiplied through the later steps.
        hash = (hash * 31) + Description.GetHashCode();
        hash = (hash * 31) + Id.GetHashCode();
        hash = (hash * 31) + Versions.ContentHashCode();
        hash = (hash * 31) + AllVersions.GetHashCode();
        hash = (hash * 31) + (LicenseUrl != null ? LicenseUrl.GetHashCode() : 0);
        return hash;
      }
    }
    #endregion
    #region Print

    public override void Print(PrettyPrinter printer)
    {
      printer.Println("RdPowerShellRemotePackage (");
      using (printer.IndentCookie())
      {
        printer.Print("description = "); Description.PrintEx(printer); printer.Println();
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
    /// Declared with new, so RdPowerShellRemotePackage.Read resolves to this delegate and not to
    /// any base member of the same name.
    /// </summary>
    [PublicAPI] public new static CtxReadDelegate<RdPowerShellRemotePackage> Read = (ctx, reader) => 
    {
      var _id = reader.ReadString();
      var _versions = ReadStringList(ctx, reader);
      var _allVersions = reader.ReadBool();
      var _licenseUrl = ReadStringNullable(ctx, reader);
      // Description is read last because Write emits it after all base fields; reordering either
      // side would misalign every field that follows.
      var _description = reader.ReadString();
      // Arguments are reordered here because the constructor takes description first, unlike the
      // wire order.
      return new RdPowerShellRemotePackage(_description, _id, _versions, _allVersions, _licenseUrl);
    };
    [PublicAPI] public static new CtxReadDelegate<List<String>> ReadStringList = JetBrains.Rd.Impl.SerializersEx.List(JetBrains.Rd.Impl.Serializers.ReadString);
    [PublicAPI] public static new CtxReadDelegate<String> ReadStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass(JetBrains.Rd.Impl.Serializers.ReadString);
    [PublicAPI] public new static CtxWriteDelegate<RdPowerShellRemotePackage> Write = (ctx, writer, value) => 
    {
      writer.Write(value.Id);
      WriteStringList(ctx, writer, value.Versions);
      writer.Write(value.AllVersions);
      WriteStringNullable(ctx, writer, value.LicenseUrl);
      // Written last so that the base fields occupy the same leading positions as in the Unknown
      // variant's format.
      writer.Write(value.Description);
    };
    [PublicAPI] public static new CtxWriteDelegate<List<String>> WriteStringList = JetBrains.Rd.Impl.SerializersEx.List(JetBrains.Rd.Impl.Serializers.WriteString);
    [PublicAPI] public static new CtxWriteDelegate<String> WriteStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass(JetBrains.Rd.Impl.Serializers.WriteString);
  }
}
