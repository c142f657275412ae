/*
 * Completion arguments for package versions. They add a required package Id to the inherited
 * prefix and include-prerelease flag. Read and Write hide the base serializers and encode the
 * flag, the prefix and then the Id. Equals, GetHashCode and Print all use the three values, and
 * Equals also requires the exact runtime type.
 */
#pragma warning disable 1591

namespace JetBrains.Rider.PMC.PowerShell.Model
{
  public sealed class RemotePackageVersionCompletionArguments : RemotePackageIdCompletionArguments
  {
    /// <summary>
    /// The package Id whose versions are being completed. It is checked for null in the constructor
    /// and never changes afterwards.
    /// </summary>
    [JetBrains.Annotations.NotNull]
    public string Id {get; private set;}
    
    //constructor
    public RemotePackageVersionCompletionArguments([JetBrains.Annotations.NotNull]string id, bool includePrerelease, [JetBrains.Annotations.NotNull]string prefix) : base(includePrerelease, prefix)
    {
      // Only the Id is checked here. The flag and prefix are passed to the base constructor on the
      // line above before this check runs.
      if (id == null) throw new System.ArgumentNullException("id");
      Id = id;
    }
    
    //reader
    public new static JetBrains.Rd.CtxReadDelegate<RemotePackageVersionCompletionArguments> Read = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeReader reader) =>
    {
      // The order is flag, prefix, then Id. It must mirror Write exactly, because the fields carry
      // no names on the wire.
      var includePrerelease = reader.ReadBool();
      var prefix = reader.ReadString();
      var id = reader.ReadString();
      return new RemotePackageVersionCompletionArguments(id, includePrerelease, prefix);
    };
    
    //writer
    public new static JetBrains.Rd.CtxWriteDelegate<RemotePackageVersionCompletionArguments> Write = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeWriter writer, RemotePackageVersionCompletionArguments value) =>
    {
      // Same order as Read: flag, then prefix, then Id.
      writer.Write(value.IncludePrerelease);
      writer.Write(value.Prefix);
      writer.Write(value.Id);
    };
    
    
    //equals trait
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      // Casting is safe here because the type check above has already passed.
      return Equals((RemotePackageVersionCompletionArguments) obj);
    }
    public bool Equals(RemotePackageVersionCompletionArguments other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // All three fields must match. Two requests for the same prefix but different package Ids
      // are therefore different.
      return Id == other.Id && IncludePrerelease == other.IncludePrerelease && Prefix == other.Prefix;
    }
    
    
    //hash code trait
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // Id is mixed in first, so the result is ((h(Id)*31 + h(flag))*31 + h(prefix)). For
        // example, with h(Id)=2, the flag true and h(prefix)=5, the hash is (2*31+1)*31+5 = 1958.
        hash = hash * 31 + Id.GetHashCode();
        hash = hash * 31 + IncludePrerelease.GetHashCode();
        hash = hash * 31 + Prefix.GetHashCode();
        return hash;
      }
    }
    
    //IPrintable
    public override void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RemotePackageVersionCompletionArguments (");
      using (printer.IndentCookie())
      {
        // Prints the Id first, followed by the inherited fields.
        printer.Print("id = "); Id.PrintEx(printer); printer.Println();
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
