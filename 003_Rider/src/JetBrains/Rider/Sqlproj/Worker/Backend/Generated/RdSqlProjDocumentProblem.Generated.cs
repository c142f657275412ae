// Generated implementation of JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjDocumentProblem
using JetBrains.Rd.Base;
namespace JetBrains.Rider.Sqlproj.Worker.Backend.Generated
{
  /// <summary>
  /// Problem tied to a file location: it adds a required path and an optional line and column to
  /// the text, error code and severity kept by RdSqlProjProblem.
  /// </summary>
  public sealed class RdSqlProjDocumentProblem : RdSqlProjProblem
  {
    public string Path { get; private set; }
    public int? Line { get; private set; }
    public int? Column { get; private set; }
    
    public RdSqlProjDocumentProblem(string path, int? line, int? column, string text, int? errorCode, RdSqlProjDocumentProblemSeverity severity) : base(text, errorCode, severity)
    {
      // Only path is checked here. The base constructor runs first and already throws on null
      // text, so a null text fails before path is examined.
      if (path == null) throw new System.ArgumentNullException("path");
      
      Path = path;
      Line = line;
      Column = column;
    }
    
    
    
    
    
    
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((RdSqlProjDocumentProblem) obj);
    }
    
    public bool Equals(RdSqlProjDocumentProblem other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      // All six fields take part, including the base ones. The nullable ints use static Equals so
      // two nulls match, and severity compares by enum value.
      return Path == other.Path && Equals(Line, other.Line) && Equals(Column, other.Column) && Text == other.Text && Equals(ErrorCode, other.ErrorCode) && Severity == other.Severity;
    }
    
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // Same multiplier-31 fold as the other types. A null Line, Column or ErrorCode contributes
        // 0, and Severity adds its underlying int value directly.
        hash = (hash * 31) + (Path.GetHashCode());
        hash = (hash * 31) + (Line?.GetHashCode() ?? 0);
        hash = (hash * 31) + (Column?.GetHashCode() ?? 0);
        hash = (hash * 31) + (Text.GetHashCode());
        hash = (hash * 31) + (ErrorCode?.GetHashCode() ?? 0);
        hash = (hash * 31) + (int) Severity;
        return hash;
      }
    }
    
    /// <summary>
    /// Prints every field, the inherited ones included, inside an indented block. ToString below
    /// reuses this method with a single-line printer, so both forms show the same fields.
    /// </summary>
    public new void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdSqlProjDocumentProblem (");
      using (printer.IndentCookie())
      {
        printer.Print("path = "); Path.PrintEx(printer); printer.Println();
        printer.Print("line = "); Line.PrintEx(printer); printer.Println();
        printer.Print("column = "); Column.PrintEx(printer); printer.Println();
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
    /// Wire order puts the base fields first (text, error code, severity as an int), then path,
    /// line and column. This differs from the constructor's argument order, so Read and Write must
    /// be kept in step field by field.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<RdSqlProjDocumentProblem> Read = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeReader reader) =>
    {
      var _text = reader.ReadString();
      var _errorCode = ReadIntNullable(ctx, reader);
      var _severity = (RdSqlProjDocumentProblemSeverity) reader.ReadInt();
      var _path = reader.ReadString();
      var _line = ReadIntNullable(ctx, reader);
      var _column = ReadIntNullable(ctx, reader);
      return new RdSqlProjDocumentProblem(_path, _line, _column, _text, _errorCode, _severity);
    };
    /// <summary>
    /// Reads an int? through the nullable struct wrapper; ErrorCode, Line and Column all use it.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<int?> ReadIntNullable = JetBrains.Rd.Impl.SerializersEx.NullableStruct<int>(JetBrains.Rd.Impl.Serializers.ReadInt);
    
    /// <summary>
    /// Hides the base Write field with a writer that emits just the fields, in the exact order Read
    /// consumes them.
    /// </summary>
    public new static JetBrains.Rd.CtxWriteDelegate<RdSqlProjDocumentProblem> Write = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeWriter writer, RdSqlProjDocumentProblem value) =>
    {
      writer.Write(value.Text);
      WriteIntNullable(ctx, writer, value.ErrorCode);
      writer.Write((int) value.Severity);
      writer.Write(value.Path);
      WriteIntNullable(ctx, writer, value.Line);
      WriteIntNullable(ctx, writer, value.Column);
    };
    public static JetBrains.Rd.CtxWriteDelegate<int?> WriteIntNullable = JetBrains.Rd.Impl.SerializersEx.NullableStruct<int>(JetBrains.Rd.Impl.Serializers.WriteInt);
  }
}
