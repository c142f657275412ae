// Generated implementation of JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlCmdVariable
using JetBrains.Rd.Base;
namespace JetBrains.Rider.Sqlproj.Worker.Backend.Generated
{
  /// <summary>
  /// Immutable value holding one name and two optional string values, with value equality, printing
  /// and its own wire format; only Name must be non-null.
  /// </summary>
  public sealed class RdSqlCmdVariable : JetBrains.Rd.Base.IPrintable, System.IEquatable<RdSqlCmdVariable>
  {
    public string Name { get; private set; }
    public string DefaultValue { get; private set; }
    public string LocalValue { get; private set; }
    
    public RdSqlCmdVariable(string name, string defaultValue, string localValue)
    {
      // Name is the only argument rejected when null, which lets GetHashCode and Write call it
      // without a null check; DefaultValue and LocalValue may stay null.
      if (name == null) throw new System.ArgumentNullException("name");
      
      Name = name;
      DefaultValue = defaultValue;
      LocalValue = localValue;
    }
    /// <summary>
    /// Allows positional deconstruction such as var (name, defaultValue, localValue) = variable;
    /// the values come out in constructor order.
    /// </summary>
    public void Deconstruct(out string name, out string defaultValue, out string localValue)
    {
      name = Name;
      defaultValue = DefaultValue;
      localValue = LocalValue;
    }
    
    
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      // Runtime types must match exactly, so an object of any other type is never equal, even if
      // it exposes the same fields.
      if (obj.GetType() != GetType()) return false;
      return Equals((RdSqlCmdVariable) obj);
    }
    
    public bool Equals(RdSqlCmdVariable other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      // Name is compared with string ==, which is ordinal; the optional values go through static
      // object.Equals, so two nulls count as equal.
      return Name == other.Name && Equals(DefaultValue, other.DefaultValue) && Equals(LocalValue, other.LocalValue);
    }
    
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // Folds the fields with multiplier 31. With both optional values null, the result is
        // Name.GetHashCode() * 31 * 31, that is times 961. unchecked lets the multiplication wrap
        // instead of throwing.
        hash = (hash * 31) + (Name.GetHashCode());
        hash = (hash * 31) + (DefaultValue != null ? DefaultValue.GetHashCode() : 0);
        hash = (hash * 31) + (LocalValue != null ? LocalValue.GetHashCode() : 0);
        return hash;
      }
    }
    
    public void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdSqlCmdVariable (");
      using (printer.IndentCookie())
      {
        printer.Print("name = "); Name.PrintEx(printer); printer.Println();
        printer.Print("defaultValue = "); DefaultValue.PrintEx(printer); printer.Println();
        printer.Print("localValue = "); LocalValue.PrintEx(printer); printer.Println();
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
    /// Reads the fields in the same order Write emits them: Name as a plain string, then each
    /// optional value through the nullable wrapper. Changing the order on only one side corrupts
    /// every later field.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<RdSqlCmdVariable> Read = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeReader reader) =>
    {
      var _name = reader.ReadString();
      var _defaultValue = ReadStringNullable(ctx, reader);
      var _localValue = ReadStringNullable(ctx, reader);
      return new RdSqlCmdVariable(_name, _defaultValue, _localValue);
    };
    /// <summary>
    /// Wraps the plain string reader so that null values round-trip; both optional fields share it.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<string> ReadStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<string>(JetBrains.Rd.Impl.Serializers.ReadString);
    
    public static JetBrains.Rd.CtxWriteDelegate<RdSqlCmdVariable> Write = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeWriter writer, RdSqlCmdVariable value) =>
    {
      writer.Write(value.Name);
      WriteStringNullable(ctx, writer, value.DefaultValue);
      WriteStringNullable(ctx, writer, value.LocalValue);
    };
    /// <summary>
    /// Write-side counterpart of ReadStringNullable. Name bypasses it and goes straight to
    /// writer.Write because it is never null.
    /// </summary>
    public static JetBrains.Rd.CtxWriteDelegate<string> WriteStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<string>(JetBrains.Rd.Impl.Serializers.WriteString);
  }
}
