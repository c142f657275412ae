// Generated implementation of JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProjectApplyChangesResult
namespace JetBrains.Rider.Sqlproj.Worker.Backend.Generated
{
  /// <summary>
  /// Abstract base of apply-changes results with no fields of its own. Its Read and Write use the
  /// Polymorphic helpers, with RdSqlProjectApplyChangesResult_Unknown.Read passed to ReadAbstract.
  /// </summary>
  public abstract class RdSqlProjectApplyChangesResult
  {
    protected RdSqlProjectApplyChangesResult()
    {
    }
    public static JetBrains.Rd.CtxReadDelegate<RdSqlProjectApplyChangesResult> Read = JetBrains.Rd.Impl.Polymorphic<RdSqlProjectApplyChangesResult>.ReadAbstract(RdSqlProjectApplyChangesResult_Unknown.Read);
    
    public static JetBrains.Rd.CtxWriteDelegate<RdSqlProjectApplyChangesResult> Write = JetBrains.Rd.Impl.Polymorphic<RdSqlProjectApplyChangesResult>.Write;
  }
}
