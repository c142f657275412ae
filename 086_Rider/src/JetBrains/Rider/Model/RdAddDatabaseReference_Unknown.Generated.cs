/*
 * Represents a database-reference addition that carries only the shared base fields: a nullable
 * PotentialReferenceId and a Location. It gives them value equality, pretty-printing and a binary
 * read/write pair. Read and Write handle the fields in the same order, nullable id first and
 * location second, so the two must change together. Location itself is encoded through
 * RdDatabaseReferenceLocation's own serializers.
 */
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
  public sealed class RdAddDatabaseReference_Unknown : RdAddDatabaseReference
  {
    public RdAddDatabaseReference_Unknown([CanBeNull] int? potentialReferenceId, [NotNull] RdDatabaseReferenceLocation location) : base(potentialReferenceId, location)
    {
    }
    
    public override bool Equals(object? obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      // Comparing exact runtime types keeps this type from equalling another
      // RdAddDatabaseReference subtype that happens to share the same id and location.
      if (obj.GetType() != GetType()) return false;
      
      return Equals((RdAddDatabaseReference_Unknown)obj);
    }
    [Pure]public bool Equals(RdAddDatabaseReference_Unknown? other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      // Equals(object, object) treats two null ids as equal and otherwise compares the boxed
      // values, then defers to Location's own Equals.
      return
        Equals(PotentialReferenceId, other.PotentialReferenceId) && Equals(Location, other.Location);
    }
    
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // Each field is folded in with an unchecked multiply by 31, and a null id contributes 0.
        // With id 5 and location hash L the result is 5*31 + L = 155 + L. Overflow wraps instead
        // of throwing.
        hash = (hash*31) + (PotentialReferenceId != null ? PotentialReferenceId.GetHashCode() : 0);
        hash = (hash*31) + Location.GetHashCode();
        return hash;
      }
    }
    
    
    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdAddDatabaseReference_Unknown (");
      using (printer.IndentCookie())
      {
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
    
    
    /// <summary>
    /// The lambda reads the ReadIntNullable field when it runs, not when it is created, so
    /// declaring that helper further down still leaves it set before any call.
    /// </summary>
    public static CtxReadDelegate<RdAddDatabaseReference_Unknown> Read = (ctx, reader) =>
    {
      int? potentialReferenceId = ReadIntNullable(ctx, reader);
      RdDatabaseReferenceLocation location = RdDatabaseReferenceLocation.Read(ctx, reader);
      return new RdAddDatabaseReference_Unknown(potentialReferenceId, location);
    };
    public static CtxReadDelegate<int?> ReadIntNullable = SerializersEx.NullableStruct<int>(Serializers.ReadInt);
    public static CtxWriteDelegate<RdAddDatabaseReference_Unknown> Write = (ctx, writer, value) =>
    {
      WriteIntNullable(ctx, writer, value.PotentialReferenceId);
      RdDatabaseReferenceLocation.Write(ctx, writer, value.Location);
    };
    public static CtxWriteDelegate<int?> WriteIntNullable = SerializersEx.NullableStruct<int>(Serializers.WriteInt);
  }
}
