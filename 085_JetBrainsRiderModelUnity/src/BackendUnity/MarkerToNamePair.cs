// MelbeTra disable StringLiteralTypo
// MelbeTra disable LocalizableElement

using System;
using JetBrains.Annotations;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Util;

#pragma warning disable 1591

namespace JetBrains.Rider.Model.Unity.BackendUnity
{
  /// <summary>
  /// Immutable pair of a marker id and a name; equality and hashing use both fields, and the static
  /// Read/Write delegates give its wire form.
  /// </summary>
  public sealed class MarkerToNamePair : IPrintable, IEquatable<MarkerToNamePair>
  {
    public int MarkerId { get; private set; }
    [NotNull] public string Name { get; private set; }
    public MarkerToNamePair(int markerId, [NotNull] string name)
    {
      // Rejecting a null name lets Equals, GetHashCode, Print and Write use Name without further
      // null checks.
      if (name == null) throw new System.ArgumentNullException("name");
      MarkerId = markerId;
      Name = name;
    }
    
    public void Deconstruct(out int markerId, [NotNull] out string name)
    {markerId = MarkerId; name = Name; 
    }
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      // An exact runtime type match is required, so an object of any other type is never equal
      // even if it carries the same values.
      if (obj.GetType() != this.GetType()) return false;
      return Equals((MarkerToNamePair) obj);
    }
    
    public bool Equals(MarkerToNamePair other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // Name is compared with string ==, which is an ordinal value comparison, so names differing
      // only in case are unequal.
      return 
        MarkerId == other.MarkerId &&
        Name == other.Name;
    }
    
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // Example: MarkerId 2 gives 0 * 31 + 2 = 2, then 2 * 31 plus the name's hash; unchecked
        // lets the sum wrap on overflow instead of throwing.
        hash = hash * 31 + MarkerId.GetHashCode();
        hash = hash * 31 + Name.GetHashCode();
        return hash;
      }
    }
    public void Print(PrettyPrinter printer)
    {
      printer.Println("MarkerToNamePair (");
      using (printer.IndentCookie())
      {
        
        printer.Print("markerId = "); MarkerId.PrintEx(printer); printer.Println();
        printer.Print("name = "); Name.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    public static CtxReadDelegate<MarkerToNamePair> Read = (ctx, reader) =>
    {
      // Fields are read in the same order Write emits them, int id first and then the string;
      // changing one side's order without the other misreads the stream.
      int markerId = reader.ReadInt();
      string name = reader.ReadString();
      // Decoded values go through the constructor, so its null check applies to data read from the
      // wire too.
      return new MarkerToNamePair(markerId, name);
    };
    
    public static CtxWriteDelegate<MarkerToNamePair> Write = (ctx, writer, value) =>
    {
      writer.Write(value.MarkerId);
      writer.Write(value.Name);
    };
  }
}
#pragma warning restore 1591
