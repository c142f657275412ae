/*
 * Provides the participant the base reader falls back on when it cannot resolve the concrete type.
 * It holds only the inherited Name, so Read takes a single string and Write emits only that
 * string. Equality requires the exact type and an equal Name.
 */
#pragma warning disable 108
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
  public sealed class RdSchemaCompareParticipant_Unknown : RdSchemaCompareParticipant
  {    
    //constructor
    public RdSchemaCompareParticipant_Unknown(
      string name
    ) : base(name)
    {
    }
    
    //equals trait
    public override bool Equals(object? other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // Requires an exact type match, so an unknown participant never equals a known subtype that
      // has the same Name.
      if (other.GetType() != GetType()) return false;
      return Equals((RdSchemaCompareParticipant_Unknown)other);
    }
    
    public bool Equals(RdSchemaCompareParticipant_Unknown? other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      // Name is the only field, so it alone decides equality.
      return Name == other.Name;
    }
    
    //hash code trait
    public override int GetHashCode()
    {
      var hash = 0;
      unchecked
      {
        // With one field the result is 0*31 plus the Name's hash, which is simply the Name's hash.
        hash = hash * 31 + Name.GetHashCode();
      }
      return hash;
    }
    
    //pretty print
    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdSchemaCompareParticipant_Unknown (");
      using (printer.IndentCookie()) {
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
    public static CtxReadDelegate<RdSchemaCompareParticipant_Unknown> Read = (ctx, reader) => 
    {
      // Reads only the Name string; nothing else is consumed here.
      var name = reader.ReadString();
      var res = new RdSchemaCompareParticipant_Unknown(name);
      return res;
    };
    
    public static CtxWriteDelegate<RdSchemaCompareParticipant_Unknown> Write = (ctx, writer, value) =>
    {
      writer.Write(value.Name);
      
    };
  }
}
