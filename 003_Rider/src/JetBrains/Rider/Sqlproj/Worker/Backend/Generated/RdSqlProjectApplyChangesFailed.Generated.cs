// Generated implementation of JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjectApplyChangesFailed
using JetBrains.Rd.Base;
namespace JetBrains.Rider.Sqlproj.Worker.Backend.Generated
{
  /// <summary>
  /// Apply-changes result that carries a single required reason string.
  /// </summary>
  public sealed class RdSqlProjectApplyChangesFailed : RdSqlProjectApplyChangesResult
  {
    public string Reason { get; private set; }
    
    public RdSqlProjectApplyChangesFailed(string reason)
    {
      // A null reason is rejected here, which lets GetHashCode and Write use Reason without null
      // checks.
      if (reason == null) throw new System.ArgumentNullException("reason");
      
      Reason = reason;
    }
    
    
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      // The exact type match means a failure never equals a Succeeded or _Unknown result.
      return Equals((RdSqlProjectApplyChangesFailed) obj);
    }
    
    public bool Equals(RdSqlProjectApplyChangesFailed other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      // Equality depends only on the reason text, compared ordinally with string ==.
      return Reason == other.Reason;
    }
    
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // With one field, 0 * 31 + hash reduces to Reason.GetHashCode() itself.
        hash = (hash * 31) + (Reason.GetHashCode());
        return hash;
      }
    }
    
    public new void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdSqlProjectApplyChangesFailed (");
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
    /// <summary>
    /// The payload is just the reason string, and Write below emits exactly that one string.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<RdSqlProjectApplyChangesFailed> Read = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeReader reader) =>
    {
      var _reason = reader.ReadString();
      return new RdSqlProjectApplyChangesFailed(_reason);
    };
    
    /// <summary>
    /// Hides the base polymorphic Write with a writer for the single reason string.
    /// </summary>
    public new static JetBrains.Rd.CtxWriteDelegate<RdSqlProjectApplyChangesFailed> Write = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeWriter writer, RdSqlProjectApplyChangesFailed value) =>
    {
      writer.Write(value.Reason);
    };
  }
}
