// Generated implementation of JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjectApplyChangesSucceeded
namespace JetBrains.Rider.Sqlproj.Worker.Backend.Generated
{
  /// <summary>
  /// Successful apply-changes result that carries no data; the type alone conveys success.
  /// </summary>
  public sealed class RdSqlProjectApplyChangesSucceeded : RdSqlProjectApplyChangesResult
  {
    
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      // Exact type comparison is what separates this from the fieldless _Unknown result, because
      // both Equals overloads otherwise return true.
      if (obj.GetType() != GetType()) return false;
      return Equals((RdSqlProjectApplyChangesSucceeded) obj);
    }
    
    public bool Equals(RdSqlProjectApplyChangesSucceeded other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      return true;
    }
    
    public override int GetHashCode()
    {
      unchecked
      {
        // A constant 0 keeps all instances, which are all equal, hashing alike.
        var hash = 0;
        return hash;
      }
    }
    
    public new void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdSqlProjectApplyChangesSucceeded (");
      printer.Print(")");
    }
    
    public override string ToString()
    {
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    /// <summary>
    /// Reads nothing and returns a new instance, matching the empty Write below.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<RdSqlProjectApplyChangesSucceeded> Read = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeReader reader) =>
    {
      
      return new RdSqlProjectApplyChangesSucceeded();
    };
    
    public new static JetBrains.Rd.CtxWriteDelegate<RdSqlProjectApplyChangesSucceeded> Write = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeWriter writer, RdSqlProjectApplyChangesSucceeded value) =>
    {
      
    };
  }
}
