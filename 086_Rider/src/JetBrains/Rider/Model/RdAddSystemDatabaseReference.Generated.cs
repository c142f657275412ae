/*
 * Describes adding a reference to one of the RdSystemDatabase values, with an
 * RdSystemDatabaseReferenceType, on top of the base nullable reference id and location. Equality
 * and hashing cover all four fields. The two enums go onto the wire as plain integers after the
 * base fields. Read and Write mirror each other field by field, so adding or moving a field means
 * changing both.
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
  public sealed class RdAddSystemDatabaseReference : RdAddDatabaseReference
  {
    public RdSystemDatabase Database { get; private set; }
    public RdSystemDatabaseReferenceType ReferenceType { get; private set; }
    
    /// <summary>
    /// No validation is done here. The enums are value types, and any integer value, named member
    /// or not, is stored as given.
    /// </summary>
    public RdAddSystemDatabaseReference(RdSystemDatabase database, RdSystemDatabaseReferenceType referenceType, [CanBeNull] int? potentialReferenceId, [NotNull] RdDatabaseReferenceLocation location) : base(potentialReferenceId, location)
    {
      Database = database;
      ReferenceType = referenceType;
    }
    
    public override bool Equals(object? obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      
      return Equals((RdAddSystemDatabaseReference)obj);
    }
    [Pure]public bool Equals(RdAddSystemDatabaseReference? other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      return
        Database == other.Database && ReferenceType == other.ReferenceType && Equals(PotentialReferenceId, other.PotentialReferenceId) && Equals(Location, other.Location);
    }
    
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // Enums are hashed by their underlying integer. With Database 1, ReferenceType 2, a null
        // id and location hash L, the steps give 1, then 31+2=33, then 33*31+0=1023, and finally
        // 1023*31+L = 31713+L.
        hash = (hash*31) + (int)Database;
        hash = (hash*31) + (int)ReferenceType;
        hash = (hash*31) + (PotentialReferenceId != null ? PotentialReferenceId.GetHashCode() : 0);
        hash = (hash*31) + Location.GetHashCode();
        return hash;
      }
    }
    
    
    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdAddSystemDatabaseReference (");
      using (printer.IndentCookie())
      {
        printer.Print("database = "); Database.PrintEx(printer); printer.Println();
        printer.Print("referenceType = "); ReferenceType.PrintEx(printer); printer.Println();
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
    
    
    public static CtxReadDelegate<RdAddSystemDatabaseReference> Read = (ctx, reader) =>
    {
      int? potentialReferenceId = ReadIntNullable(ctx, reader);
      RdDatabaseReferenceLocation location = RdDatabaseReferenceLocation.Read(ctx, reader);
      // The integer read is cast straight to the enum without a range check, so both sides must
      // agree on the numeric value of each member. Write sends the (int) value in the same
      // position.
      RdSystemDatabase database = (RdSystemDatabase)reader.ReadInt();
      RdSystemDatabaseReferenceType referenceType = (RdSystemDatabaseReferenceType)reader.ReadInt();
      return new RdAddSystemDatabaseReference(database, referenceType, potentialReferenceId, location);
    };
    public static CtxReadDelegate<int?> ReadIntNullable = SerializersEx.NullableStruct<int>(Serializers.ReadInt);
    public static CtxWriteDelegate<RdAddSystemDatabaseReference> Write = (ctx, writer, value) =>
    {
      WriteIntNullable(ctx, writer, value.PotentialReferenceId);
      RdDatabaseReferenceLocation.Write(ctx, writer, value.Location);
      writer.Write((int)value.Database);
      writer.Write((int)value.ReferenceType);
    };
    public static CtxWriteDelegate<int?> WriteIntNullable = SerializersEx.NullableStruct<int>(Serializers.WriteInt);
  }
}
