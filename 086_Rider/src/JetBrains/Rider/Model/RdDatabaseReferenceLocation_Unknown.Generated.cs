/*
 * A concrete location subtype that adds nothing to the base SuppressReferenceErrors flag. It gives
 * that flag value equality, pretty-printing and a one-field serializer pair. Its Read is the
 * reader the base class passes to Polymorphic.ReadAbstract.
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
  public sealed class RdDatabaseReferenceLocation_Unknown : RdDatabaseReferenceLocation
  {
    public RdDatabaseReferenceLocation_Unknown(bool suppressReferenceErrors) : base(suppressReferenceErrors)
    {
    }
    
    public override bool Equals(object? obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      // The exact-type check means another location subtype carrying the same flag never equals
      // this one.
      if (obj.GetType() != GetType()) return false;
      
      return Equals((RdDatabaseReferenceLocation_Unknown)obj);
    }
    [Pure]public bool Equals(RdDatabaseReferenceLocation_Unknown? other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      return
        SuppressReferenceErrors == other.SuppressReferenceErrors;
    }
    
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // bool.GetHashCode returns 1 for true and 0 for false, so the hash is simply 1 or 0. With
        // a single field the multiply by 31 acts on zero and cannot overflow.
        hash = (hash*31) + SuppressReferenceErrors.GetHashCode();
        return hash;
      }
    }
    
    
    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdDatabaseReferenceLocation_Unknown (");
      using (printer.IndentCookie())
      {
        printer.Print("suppressReferenceErrors = "); SuppressReferenceErrors.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    
    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    
    public static CtxReadDelegate<RdDatabaseReferenceLocation_Unknown> Read = (ctx, reader) =>
    {
      // The flag is the only field on the wire for this subtype: one bool read here and one bool
      // written by Write below.
      bool suppressReferenceErrors = reader.ReadBool();
      return new RdDatabaseReferenceLocation_Unknown(suppressReferenceErrors);
    };
    public static CtxWriteDelegate<RdDatabaseReferenceLocation_Unknown> Write = (ctx, writer, value) =>
    {
      writer.Write(value.SuppressReferenceErrors);
    };
  }
}
