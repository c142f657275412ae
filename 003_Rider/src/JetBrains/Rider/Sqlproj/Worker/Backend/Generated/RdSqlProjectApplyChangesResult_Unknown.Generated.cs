// Generated implementation of JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjectApplyChangesResult_Unknown
namespace JetBrains.Rider.Sqlproj.Worker.Backend.Generated
{
  /// <summary>
  /// Result subtype with no fields; its Read is the one handed to ReadAbstract in
  /// RdSqlProjectApplyChangesResult.
  /// </summary>
  public sealed class RdSqlProjectApplyChangesResult_Unknown : RdSqlProjectApplyChangesResult
  {
    
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      // The exact type match keeps this from equalling a Succeeded result, even though neither
      // type has fields.
      return Equals((RdSqlProjectApplyChangesResult_Unknown) obj);
    }
    
    public bool Equals(RdSqlProjectApplyChangesResult_Unknown other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      // With no fields, any two non-null instances are equal. GetHashCode returns 0 for all of
      // them, which keeps equal objects hashing alike.
      return true;
    }
    
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        return hash;
      }
    }
    
    /// <summary>
    /// Prints an empty field block, since there is nothing to list.
    /// </summary>
    public new void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdSqlProjectApplyChangesResult_Unknown (");
      printer.Print(")");
    }
    
    public override string ToString()
    {
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    /// <summary>
    /// Consumes nothing from the reader and returns a new instance. Write below emits nothing, so
    /// the two sides stay in step.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<RdSqlProjectApplyChangesResult_Unknown> Read = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeReader reader) =>
    {
      
      return new RdSqlProjectApplyChangesResult_Unknown();
    };
    
    public new static JetBrains.Rd.CtxWriteDelegate<RdSqlProjectApplyChangesResult_Unknown> Write = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeWriter writer, RdSqlProjectApplyChangesResult_Unknown value) =>
    {
      
    };
  }
}
