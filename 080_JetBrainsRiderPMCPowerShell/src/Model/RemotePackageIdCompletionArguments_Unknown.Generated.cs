/*
 * A sealed variant of RemotePackageIdCompletionArguments with the same two fields. It brings its
 * own Read and Write, which hide the base ones and encode the flag before the prefix. Equality is
 * strict on runtime type, so it never equals a plain base instance holding the same values. Print
 * and ToString label output with this type's name.
 */
#pragma warning disable 1591

namespace JetBrains.Rider.PMC.PowerShell.Model
{
  public sealed class RemotePackageIdCompletionArguments_Unknown : RemotePackageIdCompletionArguments
  {
    //constructor
    public RemotePackageIdCompletionArguments_Unknown(bool includePrerelease, [JetBrains.Annotations.NotNull]string prefix) : base(includePrerelease, prefix)
    {
    }
    
    //reader
    public new static JetBrains.Rd.CtxReadDelegate<RemotePackageIdCompletionArguments_Unknown> Read = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeReader reader) =>
    {
      // The flag is read before the prefix, matching this type's Write. Code that expects the base
      // encoding would see a different field order.
      var includePrerelease = reader.ReadBool();
      var prefix = reader.ReadString();
      return new RemotePackageIdCompletionArguments_Unknown(includePrerelease, prefix);
    };
    
    //writer
    public new static JetBrains.Rd.CtxWriteDelegate<RemotePackageIdCompletionArguments_Unknown> Write = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeWriter writer, RemotePackageIdCompletionArguments_Unknown value) =>
    {
      // Must stay in the same order as Read: flag first, then prefix.
      writer.Write(value.IncludePrerelease);
      writer.Write(value.Prefix);
    };
    
    
    //equals trait
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      // Because of the runtime type check, comparing with a RemotePackageIdCompletionArguments
      // that holds the same values returns false.
      if (obj.GetType() != GetType()) return false;
      return Equals((RemotePackageIdCompletionArguments_Unknown) obj);
    }
    public bool Equals(RemotePackageIdCompletionArguments_Unknown other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // Uses the same field comparison as the base class. The runtime type check above is what
      // distinguishes the two types.
      return IncludePrerelease == other.IncludePrerelease && Prefix == other.Prefix;
    }
    
    
    //hash code trait
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // The formula matches the base class, so a base instance and an instance of this type with
        // equal fields produce the same hash, even though Equals reports them unequal.
        hash = hash * 31 + IncludePrerelease.GetHashCode();
        hash = hash * 31 + Prefix.GetHashCode();
        return hash;
      }
    }
    
    //IPrintable
    public override void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      // The label uses this type's name, which keeps the printed output distinguishable from the
      // base class.
      printer.Println("RemotePackageIdCompletionArguments_Unknown (");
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
