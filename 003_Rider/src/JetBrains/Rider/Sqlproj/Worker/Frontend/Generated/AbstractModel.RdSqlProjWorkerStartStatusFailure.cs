/*
 * Start result that carries a required failure reason, with value equality, a printout and a wire
 * format of one string.
 */
using JetBrains.Rd.Base;

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
  public sealed class RdSqlProjWorkerStartStatusFailure : RdSqlProjWorkerStartStatus
  {
    public string Reason {get; private set;}
    public RdSqlProjWorkerStartStatusFailure(string reason)
    {
      // Rejecting null here lets Equals, GetHashCode and Print use Reason without checks.
      if (reason == null) throw new System.ArgumentNullException("reason");
      
      Reason = reason;
    }
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != this.GetType()) return false;
      // The exact type match means a failure never equals a success or an unknown status.
      return Equals((RdSqlProjWorkerStartStatusFailure) obj);
    }
    
    public bool Equals(RdSqlProjWorkerStartStatusFailure other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      return Reason == other.Reason;
    }
    
    public override int GetHashCode()
    {
      unchecked {
        var hash = 0;
        // The hash is Reason's hash, since the starting 0*31 adds nothing.
        hash = hash * 31 + Reason.GetHashCode();
        return hash;
      }
    }

    public void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdSqlProjWorkerStartStatusFailure (");
      using (printer.IndentCookie())
      {
        printer.Print("reason = "); Reason.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }

    public override string ToString()
    {
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }

    public static JetBrains.Rd.CtxReadDelegate<RdSqlProjWorkerStartStatusFailure> Read = (ctx, reader) =>
    {
      // Reads one string, the same single field that Write emits.
      var Reason = reader.ReadString();
      return new RdSqlProjWorkerStartStatusFailure(Reason);
    };
    
    public static JetBrains.Rd.CtxWriteDelegate<RdSqlProjWorkerStartStatusFailure> Write = (ctx, writer, value) =>
    {
      writer.Write(value.Reason);
    };
  }
}
