/*
 * Defines the abstract participant on one side of a schema comparison, which holds a required
 * Name, and a subtype that identifies its participant by a file Path. The base class's Read and
 * Write go through Polymorphic, which records the concrete subtype on the wire;
 * RdSchemaCompareParticipant_Unknown.Read is passed as the fallback reader. Each subtype writes
 * Name first and then its own fields, and its Read consumes them in the same order. The subtypes
 * are value objects: Equals and GetHashCode use every field, and Print and ToString render the
 * same fields.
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
  public abstract class RdSchemaCompareParticipant
  {
    /// <summary>
    /// The base constructor rejects null, so every subtype always has a non-null Name.
    /// </summary>
    public string Name { get; private set; }
    
    //constructor
    protected RdSchemaCompareParticipant(string name)
    {
      if (name == null) throw new ArgumentNullException("name");
      Name = name;
    }  
    
    //type info
    public static CtxReadDelegate<RdSchemaCompareParticipant> Read = Polymorphic<RdSchemaCompareParticipant>.ReadAbstract(RdSchemaCompareParticipant_Unknown.Read);
    public static CtxWriteDelegate<RdSchemaCompareParticipant> Write = Polymorphic<RdSchemaCompareParticipant>.Write;
  }
  
  /// <remarks>
  /// <p>Part of <see cref="RdSchemaCompareParticipant"/></p>
  /// </remarks>
  public sealed class RdSchemaCompareParticipantForDacpac : RdSchemaCompareParticipant
  {
    /// <summary>
    /// Required; the constructor throws on null.
    /// </summary>
    public string Path { get; private set; }
    
    //constructor
    public RdSchemaCompareParticipantForDacpac(
      string path
      , string name
    ) : base(name)
    {
      if (path == null) throw new ArgumentNullException("path");
      Path = path;
    }
    
    //equals trait
    public override bool Equals(object? other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // Requires an exact runtime type match, so participants of different subtypes never compare
      // equal, even with the same Name.
      if (other.GetType() != GetType()) return false;
      return Equals((RdSchemaCompareParticipantForDacpac)other);
    }
    
    public bool Equals(RdSchemaCompareParticipantForDacpac? other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      // Compares both strings ordinally; GetHashCode hashes the same two fields, which keeps equal
      // objects' hashes equal.
      return Path == other.Path && Name == other.Name;
    }
    
    //hash code trait
    public override int GetHashCode()
    {
      var hash = 0;
      // Starts at 0 and folds in each field as hash*31+fieldHash; with field hashes 5 and 7 the
      // result is (0*31+5)*31+7 = 162. The unchecked block lets overflow wrap around instead of
      // throwing.
      unchecked
      {
        hash = hash * 31 + Path.GetHashCode();
        hash = hash * 31 + Name.GetHashCode();
      }
      return hash;
    }
    
    //pretty print
    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdSchemaCompareParticipantForDacpac (");
      using (printer.IndentCookie()) {
      printer.Print("path = "); Path.PrintEx(printer); printer.Println();
      printer.Print("name = "); Name.PrintEx(printer); printer.Println();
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
    public static CtxReadDelegate<RdSchemaCompareParticipantForDacpac> Read = (ctx, reader) => 
    {
      // Name is read first, matching Write, even though the constructor takes path first.
      var name = reader.ReadString();
      var path = reader.ReadString();
      var res = new RdSchemaCompareParticipantForDacpac(path,name);
      return res;
    };
    
    public static CtxWriteDelegate<RdSchemaCompareParticipantForDacpac> Write = (ctx, writer, value) =>
    {
      // Name comes before Path here, as Read expects.
      writer.Write(value.Name);
      
      writer.Write(value.Path);
    };
  }
}
