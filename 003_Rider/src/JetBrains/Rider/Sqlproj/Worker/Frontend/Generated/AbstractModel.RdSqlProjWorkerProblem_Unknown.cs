/*
 * Concrete worker problem carrying every base field, with value equality over all six, a
 * multi-line printout and a wire format. Read and Write walk the fields in one fixed order: Text,
 * Document, ErrorCode, Line, Column, Severity. The static nullable serializers built here wrap the
 * plain string and int ones, so absent values survive a round trip.
 */
using JetBrains.Rd.Base;

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
  public sealed class RdSqlProjWorkerProblem_Unknown : RdSqlProjWorkerProblem
  {
    public RdSqlProjWorkerProblem_Unknown(string text, string? document, int? errorCode, int? line, int? column, RdSqlProjWorkerProblemSeverity severity) : base(text, document, errorCode, line, column, severity)
    {
    }
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != this.GetType()) return false;
      return Equals((RdSqlProjWorkerProblem_Unknown) obj);
    }
    
    public bool Equals(RdSqlProjWorkerProblem_Unknown other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      // object.Equals on the nullable fields treats two missing values as equal, and a missing
      // value as unequal to any present one, including 0.
      return Text == other.Text && Equals(Document, other.Document) && Equals(ErrorCode, other.ErrorCode) && Equals(Line, other.Line) && Equals(Column, other.Column) && Severity == other.Severity;
    }
    
    public override int GetHashCode()
    {
      unchecked {
        var hash = 0;
        hash = hash * 31 + Text.GetHashCode();
        hash = hash * 31 + (Document != null ? Document.GetHashCode() : 0);
        // Absent numbers add 0, so a missing ErrorCode and an ErrorCode of 0 hash alike; Equals
        // still tells them apart.
        hash = hash * 31 + (ErrorCode != null ? ErrorCode.GetHashCode() : 0);
        hash = hash * 31 + (Line != null ? Line.GetHashCode() : 0);
        hash = hash * 31 + (Column != null ? Column.GetHashCode() : 0);
        // Severity adds its underlying int. Example: with a Text hash of 1 and every optional
        // field absent, the hash is 31^5 = 28629151 plus the severity's int value.
        hash = hash * 31 + (int) Severity;
        return hash;
      }
    }

    public void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdSqlProjWorkerProblem_Unknown (");
      using (printer.IndentCookie())
      {
        printer.Print("text = "); Text.PrintEx(printer); printer.Println();
        printer.Print("document = "); Document.PrintEx(printer); printer.Println();
        printer.Print("errorCode = "); ErrorCode.PrintEx(printer); printer.Println();
        printer.Print("line = "); Line.PrintEx(printer); printer.Println();
        printer.Print("column = "); Column.PrintEx(printer); printer.Println();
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

    public static JetBrains.Rd.CtxReadDelegate<string?> ReadStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<string>(JetBrains.Rd.Impl.Serializers.ReadString);
    public static JetBrains.Rd.CtxWriteDelegate<string?> WriteStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<string>(JetBrains.Rd.Impl.Serializers.WriteString);
    /// <summary>
    /// NullableStruct is the value-type counterpart of NullableClass and is shared by ErrorCode,
    /// Line and Column.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<int?> ReadIntNullable = JetBrains.Rd.Impl.SerializersEx.NullableStruct<int>(JetBrains.Rd.Impl.Serializers.ReadInt);
    public static JetBrains.Rd.CtxWriteDelegate<int?> WriteIntNullable = JetBrains.Rd.Impl.SerializersEx.NullableStruct<int>(JetBrains.Rd.Impl.Serializers.WriteInt);
    public static JetBrains.Rd.CtxReadDelegate<RdSqlProjWorkerProblem_Unknown> Read = (ctx, reader) =>
    {
      var Text = reader.ReadString();
      var Document = ReadStringNullable(ctx, reader);
      var ErrorCode = ReadIntNullable(ctx, reader);
      var Line = ReadIntNullable(ctx, reader);
      var Column = ReadIntNullable(ctx, reader);
      // The int is cast to the enum without a range check, so a value with no named member still
      // produces a Severity.
      var Severity = (RdSqlProjWorkerProblemSeverity) reader.ReadInt();
      return new RdSqlProjWorkerProblem_Unknown(Text, Document, ErrorCode, Line, Column, Severity);
    };
    
    public static JetBrains.Rd.CtxWriteDelegate<RdSqlProjWorkerProblem_Unknown> Write = (ctx, writer, value) =>
    {
      writer.Write(value.Text);
      WriteStringNullable(ctx, writer, value.Document);
      WriteIntNullable(ctx, writer, value.ErrorCode);
      WriteIntNullable(ctx, writer, value.Line);
      WriteIntNullable(ctx, writer, value.Column);
      writer.Write((int) value.Severity);
    };
  }
}
