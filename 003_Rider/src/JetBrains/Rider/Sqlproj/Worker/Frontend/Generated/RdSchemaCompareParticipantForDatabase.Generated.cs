/*
 * Represents a participant identified by a parsed connection string, with Name inherited from the
 * base participant. Write sends Name and then delegates the connection data to
 * RdParsedConnectionString.Write, and Read consumes the two in the same order. Equality and
 * hashing combine the connection string object with Name, so they depend on
 * RdParsedConnectionString's own Equals and GetHashCode.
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
  /// <p>Part of <see cref="RdSchemaCompareParticipant"/></p>
  /// </remarks>
  public sealed class RdSchemaCompareParticipantForDatabase : RdSchemaCompareParticipant
  {
    /// <summary>
    /// Required; the constructor throws on null, so later calls to its methods need no null check.
    /// </summary>
    public RdParsedConnectionString ParsedConnectionString { get; private set; }
    
    //constructor
    public RdSchemaCompareParticipantForDatabase(
      RdParsedConnectionString parsedConnectionString
      , string name
    ) : base(name)
    {
      if (parsedConnectionString == null) throw new ArgumentNullException("parsedConnectionString");
      ParsedConnectionString = parsedConnectionString;
    }
    
    //equals trait
    public override bool Equals(object? other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // Requires an exact type match, so this never equals a participant of another subtype.
      if (other.GetType() != GetType()) return false;
      return Equals((RdSchemaCompareParticipantForDatabase)other);
    }
    
    public bool Equals(RdSchemaCompareParticipantForDatabase? other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      // The static object.Equals handles the null and reference cases before it calls the
      // connection string's Equals; the names are compared as strings.
      return Equals(ParsedConnectionString, other.ParsedConnectionString) && Name == other.Name;
    }
    
    //hash code trait
    public override int GetHashCode()
    {
      var hash = 0;
      unchecked
      {
        // Uses the same 31-multiplier fold as the other participants, in the order connection
        // string then Name; keep it in step with Equals.
        hash = hash * 31 + ParsedConnectionString.GetHashCode();
        hash = hash * 31 + Name.GetHashCode();
      }
      return hash;
    }
    
    //pretty print
    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdSchemaCompareParticipantForDatabase (");
      using (printer.IndentCookie()) {
      printer.Print("parsedConnectionString = "); ParsedConnectionString.PrintEx(printer); printer.Println();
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
    public static CtxReadDelegate<RdSchemaCompareParticipantForDatabase> Read = (ctx, reader) => 
    {
      // Name is read first and the connection string second, the reverse of the constructor's
      // parameter order.
      var name = reader.ReadString();
      var parsedConnectionString = RdParsedConnectionString.Read(ctx, reader);
      var res = new RdSchemaCompareParticipantForDatabase(parsedConnectionString,name);
      return res;
    };
    
    public static CtxWriteDelegate<RdSchemaCompareParticipantForDatabase> Write = (ctx, writer, value) =>
    {
      writer.Write(value.Name);
      
      // The nested type writes its own fields, and they must be exactly what
      // RdParsedConnectionString.Read consumes.
      RdParsedConnectionString.Write(ctx, writer, value.ParsedConnectionString);
    };
  }
}
