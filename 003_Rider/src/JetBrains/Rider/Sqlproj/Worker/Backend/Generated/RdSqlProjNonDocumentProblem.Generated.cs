// Generated implementation of JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjNonDocumentProblem
using JetBrains.Rd.Base;
namespace JetBrains.Rider.Sqlproj.Worker.Backend.Generated
{
  /// <summary>
  /// Problem with no location: it adds no fields and carries only the text, error code and severity
  /// from RdSqlProjProblem.
  /// </summary>
  public sealed class RdSqlProjNonDocumentProblem : RdSqlProjProblem
  {
    
    /// <summary>
    /// All validation happens in the base constructor, which throws on null text.
    /// </summary>
    public RdSqlProjNonDocumentProblem(string text, int? errorCode, RdSqlProjDocumentProblemSeverity severity) : base(text, errorCode, severity)
    {
    }
    
    
    
    
    
    
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      // Because runtime types must match exactly, this type never equals an
      // RdSqlProjProblem_Unknown, even when text, error code and severity are the same.
      if (obj.GetType() != GetType()) return false;
      return Equals((RdSqlProjNonDocumentProblem) obj);
    }
    
    public bool Equals(RdSqlProjNonDocumentProblem other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      // Text uses ordinal ==, ErrorCode uses static Equals (two nulls match), and Severity
      // compares by enum value.
      return Text == other.Text && Equals(ErrorCode, other.ErrorCode) && Severity == other.Severity;
    }
    
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // Example: with ErrorCode null and a severity whose int value is s, the hash is
        // Text.GetHashCode() * 961 + s.
        hash = (hash * 31) + (Text.GetHashCode());
        hash = (hash * 31) + (ErrorCode?.GetHashCode() ?? 0);
        hash = (hash * 31) + (int) Severity;
        return hash;
      }
    }
    
    public new void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdSqlProjNonDocumentProblem (");
      using (printer.IndentCookie())
      {
        printer.Print("text = "); Text.PrintEx(printer); printer.Println();
        printer.Print("errorCode = "); ErrorCode.PrintEx(printer); printer.Println();
        printer.Print("severity = "); Severity.PrintEx(printer); printer.Println();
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
    /// Reads text, error code and severity in that order. This is the same prefix that
    /// RdSqlProjDocumentProblem writes before its own fields.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<RdSqlProjNonDocumentProblem> Read = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeReader reader) =>
    {
      var _text = reader.ReadString();
      var _errorCode = ReadIntNullable(ctx, reader);
      var _severity = (RdSqlProjDocumentProblemSeverity) reader.ReadInt();
      return new RdSqlProjNonDocumentProblem(_text, _errorCode, _severity);
    };
    public static JetBrains.Rd.CtxReadDelegate<int?> ReadIntNullable = JetBrains.Rd.Impl.SerializersEx.NullableStruct<int>(JetBrains.Rd.Impl.Serializers.ReadInt);
    
    /// <summary>
    /// Hides the base polymorphic Write with a writer for just the three fields, in the order Read
    /// expects.
    /// </summary>
    public new static JetBrains.Rd.CtxWriteDelegate<RdSqlProjNonDocumentProblem> Write = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeWriter writer, RdSqlProjNonDocumentProblem value) =>
    {
      writer.Write(value.Text);
      WriteIntNullable(ctx, writer, value.ErrorCode);
      writer.Write((int) value.Severity);
    };
    public static JetBrains.Rd.CtxWriteDelegate<int?> WriteIntNullable = JetBrains.Rd.Impl.SerializersEx.NullableStruct<int>(JetBrains.Rd.Impl.Serializers.WriteInt);
  }
}
