/*
 * Completion request arguments that add an include-prerelease flag to the prefix inherited from
 * CompletionArguments. Read and Write encode the prefix string followed by the flag. Equality and
 * hashing use both values and treat instances of different runtime types as unequal. Print and
 * ToString render the two fields for diagnostics.
 */
#pragma warning disable 1591

namespace JetBrains.Rider.PMC.PowerShell.Model
{
  public class RemotePackageIdCompletionArguments : CompletionArguments
  {
    /// <summary>
    /// Set once in the constructor; the private setter keeps the value fixed after construction.
    /// </summary>
    public bool IncludePrerelease {get; private set;}
    
    //constructor
    public RemotePackageIdCompletionArguments(bool includePrerelease, [JetBrains.Annotations.NotNull]string prefix) : base(prefix)
    {
      // The prefix goes to the base constructor, which stores it as Prefix. Only the flag is
      // assigned here.
      IncludePrerelease = includePrerelease;
    }
    
    //reader
    public static JetBrains.Rd.CtxReadDelegate<RemotePackageIdCompletionArguments> Read = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeReader reader) =>
    {
      // The prefix is read before the flag, in the same order that Write emits them.
      var prefix = reader.ReadString();
      var includePrerelease = reader.ReadBool();
      return new RemotePackageIdCompletionArguments(includePrerelease, prefix);
    };
    
    //writer
    public static JetBrains.Rd.CtxWriteDelegate<RemotePackageIdCompletionArguments> Write = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeWriter writer, RemotePackageIdCompletionArguments value) =>
    {
      writer.Write(value.Prefix);
      writer.Write(value.IncludePrerelease);
    };
    
    
    //equals trait
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      // The exact-type check means a subclass instance with the same prefix and flag does not
      // equal a base instance.
      if (obj.GetType() != GetType()) return false;
      return Equals((RemotePackageIdCompletionArguments) obj);
    }
    public bool Equals(RemotePackageIdCompletionArguments other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // Strings are compared with ==, which is ordinal value equality, so "abc" and "ABC" differ.
      return IncludePrerelease == other.IncludePrerelease && Prefix == other.Prefix;
    }
    
    
    //hash code trait
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // bool hashes to 1 for true and 0 for false. So for includePrerelease = true the running
        // hash becomes 1, and after the next line it is 31 + Prefix.GetHashCode(). unchecked lets
        // larger sums wrap instead of throwing.
        hash = hash * 31 + IncludePrerelease.GetHashCode();
        hash = hash * 31 + Prefix.GetHashCode();
        return hash;
      }
    }
    
    //IPrintable
    public override void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      // Prints the flag before the prefix, regardless of the order used on the wire.
      printer.Println("RemotePackageIdCompletionArguments (");
      using (printer.IndentCookie())
      {
        printer.Print("includePrerelease = "); IncludePrerelease.PrintEx(printer); printer.Println();
        printer.Print("prefix = "); Prefix.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    
    
    //toString
    public override string ToString()
    {
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
  }
}
 
#pragma warning restore
