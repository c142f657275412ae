/*
 * Describes a property node in a schema-compare tree. It extends RdSchemaCompareNode, which
 * receives Id, UpdateType, CanBeToggled, IsIncluded and HasChildren through the base constructor,
 * and adds an optional ObjectNames. Equals and GetHashCode cover all six values, including the
 * inherited ones, and treat a null ObjectNames as a normal case. On the wire the five base values
 * come first, with the update type sent as an int, and ObjectNames comes last through a nullable
 * wrapper. Read consumes them in that order and passes them to the constructor in the
 * constructor's own parameter order.
 */
#pragma warning disable 108
using System;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Util;
using JetBrains.Collections.Viewable;
using JetBrains.Serialization;
using JetBrains.Diagnostics;

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
  /// <remarks>
  /// <p>Part of <see cref="SchemaCompareModel"/></p>
  /// </remarks>
  public sealed class RdSchemaCompareProperty : RdSchemaCompareNode
  {
    /// <summary>
    /// May be null; the constructor does no null check on it, unlike the participant types.
    /// </summary>
    public RdSchemaCompareNodeNames? ObjectNames { get; private set; }
    
    //constructor
    public RdSchemaCompareProperty(
      RdSchemaCompareNodeNames? objectNames
      , Int32 id
      , RdSchemaCompareUpdateType updateType
      , Boolean canBeToggled
      , Boolean isIncluded
      , Boolean hasChildren
    ) : base(id, updateType, canBeToggled, isIncluded, hasChildren)
    {
      ObjectNames = objectNames;
    }
    
    //equals trait
    public override bool Equals(object? other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // Requires an exact type match, so this never equals a node of another RdSchemaCompareNode
      // subtype.
      if (other.GetType() != GetType()) return false;
      return Equals((RdSchemaCompareProperty)other);
    }
    
    public bool Equals(RdSchemaCompareProperty? other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      // The static object.Equals lets two null ObjectNames match; the other five fields are value
      // comparisons.
      return Equals(ObjectNames, other.ObjectNames) && Id == other.Id && UpdateType == other.UpdateType && CanBeToggled == other.CanBeToggled && IsIncluded == other.IsIncluded && HasChildren == other.HasChildren;
    }
    
    //hash code trait
    public override int GetHashCode()
    {
      var hash = 0;
      unchecked
      {
        // A null ObjectNames contributes 0, and each later field is folded in as hash*31+h; the
        // fields are the same six that Equals compares.
        hash = hash * 31 + (ObjectNames != null ? ObjectNames.GetHashCode() : 0);
        hash = hash * 31 + Id.GetHashCode();
        hash = hash * 31 + UpdateType.GetHashCode();
        hash = hash * 31 + CanBeToggled.GetHashCode();
        hash = hash * 31 + IsIncluded.GetHashCode();
        hash = hash * 31 + HasChildren.GetHashCode();
      }
      return hash;
    }
    
    //pretty print
    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdSchemaCompareProperty (");
      using (printer.IndentCookie()) {
      printer.Print("objectNames = "); ObjectNames.PrintEx(printer); printer.Println();
      printer.Print("id = "); Id.PrintEx(printer); printer.Println();
      printer.Print("updateType = "); UpdateType.PrintEx(printer); printer.Println();
      printer.Print("canBeToggled = "); CanBeToggled.PrintEx(printer); printer.Println();
      printer.Print("isIncluded = "); IsIncluded.PrintEx(printer); printer.Println();
      printer.Print("hasChildren = "); HasChildren.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    
    //ToString
    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    //static type info
    public static CtxReadDelegate<RdSchemaCompareProperty> Read = (ctx, reader) => 
    {
      var id = reader.ReadInt();
      // The update type travels as its integer value and is cast back to the enum; no check on the
      // number is made here.
      var updateType = (RdSchemaCompareUpdateType)reader.ReadInt();
      var canBeToggled = reader.ReadBool();
      var isIncluded = reader.ReadBool();
      var hasChildren = reader.ReadBool();
      // ObjectNames is read last even though it is the constructor's first parameter; this matches
      // Write.
      var objectNames = ReadRdSchemaCompareNodeNamesNullable(ctx, reader);
      var res = new RdSchemaCompareProperty(objectNames,id,updateType,canBeToggled,isIncluded,hasChildren);
      return res;
    };
    
    /// <summary>
    /// The nullable wrapper around RdSchemaCompareNodeNames.Read lets a null ObjectNames come back
    /// as null.
    /// </summary>
    public static CtxReadDelegate<RdSchemaCompareNodeNames?> ReadRdSchemaCompareNodeNamesNullable = SerializersEx.NullableClass<RdSchemaCompareNodeNames>(RdSchemaCompareNodeNames.Read);
    
    public static CtxWriteDelegate<RdSchemaCompareProperty> Write = (ctx, writer, value) =>
    {
      writer.Write(value.Id);
      // Writes the enum as its integer, which the cast in Read turns back into the enum.
      writer.Write((int)value.UpdateType);
      writer.Write(value.CanBeToggled);
      writer.Write(value.IsIncluded);
      writer.Write(value.HasChildren);
      // ObjectNames must stay last so that Read's order still matches.
      WriteRdSchemaCompareNodeNamesNullable(ctx, writer, value.ObjectNames);
      
    };
    /// <summary>
    /// The writer counterpart of the nullable reader above, so a null ObjectNames is written
    /// without calling RdSchemaCompareNodeNames.Write.
    /// </summary>
    public static CtxWriteDelegate<RdSchemaCompareNodeNames?> WriteRdSchemaCompareNodeNamesNullable = SerializersEx.NullableClass<RdSchemaCompareNodeNames>(RdSchemaCompareNodeNames.Write);
  }
}
