/*
 * Immutable SQLCMD variable with a required name and an optional value. It provides value
 * equality, printing, tuple-style deconstruction and a two-field wire format. The nullable string
 * serializers are built once as static fields. Read and Write use them to carry Value, which may
 * be null, after the plain Name string.
 */
using JetBrains.Rd.Base;

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
  /// <summary>
  /// Name/value pair for SQLCMD variable
  /// </summary>
  public sealed class RdSqlCmdVariable : IPrintable, System.IEquatable<RdSqlCmdVariable>
  {
    public string Name {get; private set;}
    public string? Value {get; private set;}
    
    public RdSqlCmdVariable(string name, string? value)
    {
      if (name == null) throw new System.ArgumentNullException("name");
      
      Name = name;
      Value = value;
    }
    
    /// <summary>
    /// Lets callers write var (name, value) = variable.
    /// </summary>
    public void Deconstruct(out string name, out string? value)
    {
      name = Name;
      value = Value;
    }
    
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((RdSqlCmdVariable) obj);
    }
    
    public bool Equals(RdSqlCmdVariable other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // The static object.Equals compares Value, so two null values count as equal without a null
      // dereference.
      return Name == other.Name && Equals(Value, other.Value);
    }
    
    public override int GetHashCode()
    {
      unchecked {
        var hash = 0;
        hash = hash * 31 + Name.GetHashCode();
        // A null Value adds 0, so a variable with a null value hashes to Name's hash times 31.
        hash = hash * 31 + (Value != null ? Value.GetHashCode() : 0);
        return hash;
      }
    }
    
    public void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdSqlCmdVariable (");
      using (printer.IndentCookie())
      {
        printer.Print("name = "); Name.PrintEx(printer); printer.Println();
        printer.Print("value = "); Value.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    
    public override string ToString()
    {
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    /// <summary>
    /// Wraps the plain string serializers so that a null Value can be written and read back. Name
    /// uses the plain form because the constructor never lets it be null.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<string?> ReadStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<string>(JetBrains.Rd.Impl.Serializers.ReadString);
    public static JetBrains.Rd.CtxWriteDelegate<string?> WriteStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<string>(JetBrains.Rd.Impl.Serializers.WriteString);
    public static JetBrains.Rd.CtxReadDelegate<RdSqlCmdVariable> Read = (ctx, reader) =>
    {
      var Name = reader.ReadString();
      var Value = ReadStringNullable(ctx, reader);
      return new RdSqlCmdVariable(Name, Value);
    };
    
    public static JetBrains.Rd.CtxWriteDelegate<RdSqlCmdVariable> Write = (ctx, writer, value) =>
    {
      writer.Write(value.Name);
      WriteStringNullable(ctx, writer, value.Value);
    };
  }
}
