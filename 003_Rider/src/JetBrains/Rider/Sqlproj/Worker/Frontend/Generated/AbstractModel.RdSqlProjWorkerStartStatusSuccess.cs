/*
 * Start result that reports success with one integer, SqlProjWorkerPortForBackend, plus value
 * equality, printing and a single-int wire format. The number is not range-checked, so any int is
 * accepted, including 0 or a negative value.
 */
using JetBrains.Rd.Base;

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
  public sealed class RdSqlProjWorkerStartStatusSuccess : RdSqlProjWorkerStartStatus
  {
    public int SqlProjWorkerPortForBackend {get; private set;}
    public RdSqlProjWorkerStartStatusSuccess(int sqlProjWorkerPortForBackend)
    {
      SqlProjWorkerPortForBackend = sqlProjWorkerPortForBackend;
    }
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != this.GetType()) return false;
      return Equals((RdSqlProjWorkerStartStatusSuccess) obj);
    }
    
    public bool Equals(RdSqlProjWorkerStartStatusSuccess other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      // Two successes are equal exactly when their numbers match.
      return SqlProjWorkerPortForBackend == other.SqlProjWorkerPortForBackend;
    }
    
    public override int GetHashCode()
    {
      unchecked {
        var hash = 0;
        // An int hashes to itself and the start is 0, so the hash equals the number: 5000 gives
        // 5000.
        hash = hash * 31 + SqlProjWorkerPortForBackend.GetHashCode();
        return hash;
      }
    }

    public void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdSqlProjWorkerStartStatusSuccess (");
      using (printer.IndentCookie())
      {
        printer.Print("sqlProjWorkerPortForBackend = "); SqlProjWorkerPortForBackend.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }

    public override string ToString()
    {
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }

    public static JetBrains.Rd.CtxReadDelegate<RdSqlProjWorkerStartStatusSuccess> Read = (ctx, reader) =>
    {
      // Reads one int, matching the single int that Write emits.
      var SqlProjWorkerPortForBackend = reader.ReadInt();
      return new RdSqlProjWorkerStartStatusSuccess(SqlProjWorkerPortForBackend);
    };
    
    public static JetBrains.Rd.CtxWriteDelegate<RdSqlProjWorkerStartStatusSuccess> Write = (ctx, writer, value) =>
    {
      writer.Write(value.SqlProjWorkerPortForBackend);
    };
  }
}
