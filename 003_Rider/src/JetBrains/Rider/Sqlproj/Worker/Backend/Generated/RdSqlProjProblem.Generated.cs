// Generated implementation of JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjProblem
using JetBrains.Rd.Base;
namespace JetBrains.Rider.Sqlproj.Worker.Backend.Generated
{
  /// <summary>
  /// Abstract base holding the text, optional error code and severity shared by every problem kind.
  /// It defines no equality or printing itself; each sealed subtype supplies its own.
  /// </summary>
  public abstract class RdSqlProjProblem
  {
    public string Text { get; private set; }
    public int? ErrorCode { get; private set; }
    public RdSqlProjDocumentProblemSeverity Severity { get; private set; }
    
    protected RdSqlProjProblem(string text, int? errorCode, RdSqlProjDocumentProblemSeverity severity)
    {
      // Every subtype constructor chains here, so this single check makes text non-null in all
      // problems. The subtypes' GetHashCode and Write methods rely on that.
      if (text == null) throw new System.ArgumentNullException("text");
      
      Text = text;
      ErrorCode = errorCode;
      Severity = severity;
    }
    /// <summary>
    /// Reading the abstract type is delegated to Polymorphic&lt;RdSqlProjProblem&gt;.ReadAbstract,
    /// which is given RdSqlProjProblem_Unknown.Read as its reader argument.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<RdSqlProjProblem> Read = JetBrains.Rd.Impl.Polymorphic<RdSqlProjProblem>.ReadAbstract(RdSqlProjProblem_Unknown.Read);
    
    /// <summary>
    /// Writing the abstract type uses the shared Polymorphic writer instead of a field-by-field
    /// lambda. Each subtype hides this field with its own field-only Write.
    /// </summary>
    public static JetBrains.Rd.CtxWriteDelegate<RdSqlProjProblem> Write = JetBrains.Rd.Impl.Polymorphic<RdSqlProjProblem>.Write;
  }
  /// <summary>
  /// Concrete subtype with the same three fields and no additions; its Read is the one passed to
  /// ReadAbstract above.
  /// </summary>
  public sealed class RdSqlProjProblem_Unknown : RdSqlProjProblem
  {
    
    /// <summary>
    /// Adds nothing to construction; the base constructor still rejects a null text.
    /// </summary>
    public RdSqlProjProblem_Unknown(string text, int? errorCode, RdSqlProjDocumentProblemSeverity severity) : base(text, errorCode, severity)
    {
    }
    
    
    
    
    
    
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      // The exact type match keeps this type from equalling a RdSqlProjNonDocumentProblem that has
      // identical fields.
      return Equals((RdSqlProjProblem_Unknown) obj);
    }
    
    public bool Equals(RdSqlProjProblem_Unknown other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      return Text == other.Text && Equals(ErrorCode, other.ErrorCode) && Severity == other.Severity;
    }
    
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // Same fold as the other subtypes: a null ErrorCode adds 0, and Severity adds its int
        // value.
        hash = (hash * 31) + (Text.GetHashCode());
        hash = (hash * 31) + (ErrorCode?.GetHashCode() ?? 0);
        hash = (hash * 31) + (int) Severity;
        return hash;
      }
    }
    
    public new void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdSqlProjProblem_Unknown (");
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
    /// Reads text, error code and severity in the same layout as RdSqlProjNonDocumentProblem, since
    /// the two Write lambdas emit identical field sequences.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<RdSqlProjProblem_Unknown> Read = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeReader reader) =>
    {
      var _text = reader.ReadString();
      var _errorCode = ReadIntNullable(ctx, reader);
      var _severity = (RdSqlProjDocumentProblemSeverity) reader.ReadInt();
      return new RdSqlProjProblem_Unknown(_text, _errorCode, _severity);
    };
    public static JetBrains.Rd.CtxReadDelegate<int?> ReadIntNullable = JetBrains.Rd.Impl.SerializersEx.NullableStruct<int>(JetBrains.Rd.Impl.Serializers.ReadInt);
    
    /// <summary>
    /// Field-only writer that hides the base Write; its order must match Read above.
    /// </summary>
    public new static JetBrains.Rd.CtxWriteDelegate<RdSqlProjProblem_Unknown> Write = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeWriter writer, RdSqlProjProblem_Unknown value) =>
    {
      writer.Write(value.Text);
      WriteIntNullable(ctx, writer, value.ErrorCode);
      writer.Write((int) value.Severity);
    };
    public static JetBrains.Rd.CtxWriteDelegate<int?> WriteIntNullable = JetBrains.Rd.Impl.SerializersEx.NullableStruct<int>(JetBrains.Rd.Impl.Serializers.WriteInt);
  }
}
