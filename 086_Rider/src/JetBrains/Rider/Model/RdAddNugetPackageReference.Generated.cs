/*
 * Describes adding a NuGet package as a database reference: a package id and version on top of the
 * base nullable reference id and location. Value equality and hashing cover all four fields. Print
 * writes them in a labeled, indented block, and ToString renders the same content through a
 * single-line printer. On the wire the base fields come first and the package fields after, so
 * Read and Write must keep that order even though the constructor takes the package fields first.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Core;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Util;
using JetBrains.Serialization;


// MelbeTra disable all
// @formatter:off

#nullable enable

// MelbeTra disable RedundantNameQualifier

#pragma warning disable 8625
namespace JetBrains.Rider.Model
{
  public sealed class RdAddNugetPackageReference : RdAddDatabaseReference
  {
    [NotNull]
    public string PackageId { get; private set; }
    [NotNull]
    public string Version { get; private set; }
    
    public RdAddNugetPackageReference([NotNull] string packageId, [NotNull] string version, [CanBeNull] int? potentialReferenceId, [NotNull] RdDatabaseReferenceLocation location) : base(potentialReferenceId, location)
    {
      // Both package strings are rejected when null, which lets Equals, GetHashCode and Print use
      // them without null guards.
      if (packageId == null) throw new System.ArgumentNullException("packageId");
      if (version == null) throw new System.ArgumentNullException("version");
      
      PackageId = packageId;
      Version = version;
    }
    
    public override bool Equals(object? obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      
      return Equals((RdAddNugetPackageReference)obj);
    }
    [Pure]public bool Equals(RdAddNugetPackageReference? other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      return
        PackageId == other.PackageId && Version == other.Version && Equals(PotentialReferenceId, other.PotentialReferenceId) && Equals(Location, other.Location);
    }
    
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // The order of these lines matters for the resulting number: swapping the PackageId and
        // Version steps would give a different hash for the same object, though it would still
        // agree with Equals.
        hash = (hash*31) + PackageId.GetHashCode();
        hash = (hash*31) + Version.GetHashCode();
        hash = (hash*31) + (PotentialReferenceId != null ? PotentialReferenceId.GetHashCode() : 0);
        hash = (hash*31) + Location.GetHashCode();
        return hash;
      }
    }
    
    
    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdAddNugetPackageReference (");
      using (printer.IndentCookie())
      {
        printer.Print("packageId = "); PackageId.PrintEx(printer); printer.Println();
        printer.Print("version = "); Version.PrintEx(printer); printer.Println();
        printer.Print("potentialReferenceId = "); PotentialReferenceId.PrintEx(printer); printer.Println();
        printer.Print("location = "); Location.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    
    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    
    public static CtxReadDelegate<RdAddNugetPackageReference> Read = (ctx, reader) =>
    {
      int? potentialReferenceId = ReadIntNullable(ctx, reader);
      RdDatabaseReferenceLocation location = RdDatabaseReferenceLocation.Read(ctx, reader);
      // The package strings are read after the base fields, matching the order in Write. Reading
      // them first would misparse the stream.
      string packageId = reader.ReadString();
      string version = reader.ReadString();
      return new RdAddNugetPackageReference(packageId, version, potentialReferenceId, location);
    };
    public static CtxReadDelegate<int?> ReadIntNullable = SerializersEx.NullableStruct<int>(Serializers.ReadInt);
    public static CtxWriteDelegate<RdAddNugetPackageReference> Write = (ctx, writer, value) =>
    {
      WriteIntNullable(ctx, writer, value.PotentialReferenceId);
      RdDatabaseReferenceLocation.Write(ctx, writer, value.Location);
      writer.Write(value.PackageId);
      writer.Write(value.Version);
    };
    public static CtxWriteDelegate<int?> WriteIntNullable = SerializersEx.NullableStruct<int>(Serializers.WriteInt);
  }
}
