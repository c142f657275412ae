/*
 * An immutable pair of environment variable name and value, with a required name and an optional
 * value. Read and Write encode the name as a plain string and the value through a nullable
 * wrapper, in that order. Deconstruct, Equals, GetHashCode and Print all treat a null value as an
 * ordinary state and do not reject it.
 */
#pragma warning disable 1591

namespace JetBrains.Rider.PMC.PowerShell.Model
{
  public sealed class SetEnvironmentVariableArgs : JetBrains.Rd.Base.IPrintable, System.IEquatable<SetEnvironmentVariableArgs>
  {
    /// <summary>
    /// The variable name. The constructor rejects null, so Equals and GetHashCode can use it
    /// without null checks.
    /// </summary>
    [JetBrains.Annotations.NotNull]
    public string Variable
    {
      get;
      private set;
    }
    /// <summary>
    /// The value may be null; Equals, GetHashCode and Write all handle that case explicitly.
    /// </summary>
    [JetBrains.Annotations.CanBeNull]
    public string Value
    {
      get;
      private set;
    }
    //constructor
    public SetEnvironmentVariableArgs([JetBrains.Annotations.NotNull] string variable, [JetBrains.Annotations.CanBeNull] string value)
    {
      // Only the name is validated; a null value is accepted as is.
      if (variable == null) throw new System.ArgumentNullException("variable");
      Variable = variable;
      Value = value;
    }
    
    //deconstruct trait
    public void Deconstruct([JetBrains.Annotations.NotNull] out string variable, [JetBrains.Annotations.CanBeNull] out string value)
    {
      // Supports tuple syntax such as var (name, val) = args; the value it returns may be null.
      variable = Variable;
      value = Value;
    }
    
    //reader
    public static JetBrains.Rd.CtxReadDelegate<SetEnvironmentVariableArgs> Read = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeReader reader) =>
    {
      var variable = reader.ReadString();
      // The value goes through the nullable reader because a plain string read cannot represent
      // null.
      var value = ReadStringNullable(ctx, reader);
      return new SetEnvironmentVariableArgs(variable, value);
    };
    /// <summary>
    /// Wraps Serializers.ReadString with a null marker. It must stay paired with
    /// WriteStringNullable so both ends agree on the encoding.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<string> ReadStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass(JetBrains.Rd.Impl.Serializers.ReadString);
    
    //writer
    public static JetBrains.Rd.CtxWriteDelegate<SetEnvironmentVariableArgs> Write = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeWriter writer, SetEnvironmentVariableArgs value) =>
    {
      writer.Write(value.Variable);
      // The name uses the plain string writer, which is safe because the constructor guarantees it
      // is non-null. The value needs the nullable form.
      WriteStringNullable(ctx, writer, value.Value);
    };
    public static JetBrains.Rd.CtxWriteDelegate<string> WriteStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass(JetBrains.Rd.Impl.Serializers.WriteString);
    
    //equals trait
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((SetEnvironmentVariableArgs) obj);
    }
    public bool Equals(SetEnvironmentVariableArgs other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // object.Equals treats two null values as equal, and a null value as unequal to any string,
      // without throwing.
      return Variable == other.Variable && object.Equals(Value, other.Value);
    }
    
    
    //hash code trait
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        hash = hash * 31 + Variable.GetHashCode();
        // A null value contributes 0. For example, with h(Variable)=7 and a null Value, the hash
        // is 7*31 + 0 = 217.
        hash = hash * 31 + ((Value != null) ? Value.GetHashCode() : 0);
        return hash;
      }
    }
    
    //IPrintable
    public void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("SetEnvironmentVariableArgs (");
      using (printer.IndentCookie())
      {
        printer.Print("variable = "); Variable.PrintEx(printer); printer.Println();
        // Value may be null here, so PrintEx is called on a possibly null string.
        printer.Print("value = "); Value.PrintEx(printer); printer.Println();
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
