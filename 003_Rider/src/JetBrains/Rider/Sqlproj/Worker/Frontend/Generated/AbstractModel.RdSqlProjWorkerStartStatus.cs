/*
 * Abstract base for the worker's start result. It has no fields and only routes serialization
 * through Rd's polymorphic reader and writer, supplying the Unknown subtype's reader to
 * ReadAbstract.
 */
namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
  public abstract class RdSqlProjWorkerStartStatus
  {
    public static JetBrains.Rd.CtxReadDelegate<RdSqlProjWorkerStartStatus> Read = JetBrains.Rd.Impl.Polymorphic<RdSqlProjWorkerStartStatus>.ReadAbstract(RdSqlProjWorkerStartStatus_Unknown.Read);
    
    public static JetBrains.Rd.CtxWriteDelegate<RdSqlProjWorkerStartStatus> Write = (ctx, writer, value) =>
    {
      JetBrains.Rd.Impl.Polymorphic<RdSqlProjWorkerStartStatus>.Write(ctx, writer, value);
    };
  }
}
