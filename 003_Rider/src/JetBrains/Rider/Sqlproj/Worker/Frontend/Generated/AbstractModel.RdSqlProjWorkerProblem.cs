/*
 * Abstract base for problems reported by the worker. Text is required, while Document, ErrorCode,
 * Line and Column may each be absent. Reading and writing go through Rd's polymorphic serializer,
 * with the Unknown subtype's reader supplied to ReadAbstract.
 */
namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
  public abstract class RdSqlProjWorkerProblem
  {
    public string Text {get; private set;}
    public string? Document {get; private set;}
    public int? ErrorCode {get; private set;}
    public int? Line {get; private set;}
    public int? Column {get; private set;}
    public RdSqlProjWorkerProblemSeverity Severity {get; private set;}
    protected RdSqlProjWorkerProblem(string text, string? document, int? errorCode, int? line, int? column, RdSqlProjWorkerProblemSeverity severity)
    {
      // Only Text is null-checked; the nullable fields are stored as given.
      if (text == null) throw new System.ArgumentNullException("text");
      
      Text = text;
      Document = document;
      ErrorCode = errorCode;
      Line = line;
      Column = column;
      Severity = severity;
    }
    
    public static JetBrains.Rd.CtxReadDelegate<RdSqlProjWorkerProblem> Read = JetBrains.Rd.Impl.Polymorphic<RdSqlProjWorkerProblem>.ReadAbstract(RdSqlProjWorkerProblem_Unknown.Read);
    
    public static JetBrains.Rd.CtxWriteDelegate<RdSqlProjWorkerProblem> Write = (ctx, writer, value) =>
    {
      JetBrains.Rd.Impl.Polymorphic<RdSqlProjWorkerProblem>.Write(ctx, writer, value);
    };
  }
}
