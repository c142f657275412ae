/*
 * Abstract, bindable description of a SQL database project holding its file path, Guid and
 * cross-platform flag. It is serialized through Rd's polymorphic reader and writer, with the
 * Unknown subtype's reader supplied to ReadAbstract.
 */
namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
  /// <summary>
  /// A SQL Database project
  /// </summary>
  public abstract class RdSqlProject : JetBrains.Rd.Base.RdBindableBase
  {
    public string ProjectFilePath {get; private set;}
    public System.Guid Guid {get; private set;}
    public bool IsCrossPlatform {get; private set;}
    
    protected RdSqlProject(string projectFilePath, System.Guid guid, bool isCrossPlatform)
    {
      // Only the path is null-checked; Guid and the flag are value types and cannot be null.
      if (projectFilePath == null) throw new System.ArgumentNullException("projectFilePath");
      
      ProjectFilePath = projectFilePath;
      Guid = guid;
      IsCrossPlatform = isCrossPlatform;
    }
    
    public static JetBrains.Rd.CtxReadDelegate<RdSqlProject> Read = JetBrains.Rd.Impl.Polymorphic<RdSqlProject>.ReadAbstract(RdSqlProject_Unknown.Read);
    
    public static JetBrains.Rd.CtxWriteDelegate<RdSqlProject> Write = (ctx, writer, value) =>
    {
      JetBrains.Rd.Impl.Polymorphic<RdSqlProject>.Write(ctx, writer, value);
    };
  }
}
