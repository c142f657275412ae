// Generated implementation of JetBrains.Rider.Sqlproj.Worker.Backend.Generated.RdSqlProject
namespace JetBrains.Rider.Sqlproj.Worker.Backend.Generated
{
  /// <summary>
  /// Abstract bindable base for project models that holds only the required project file path.
  /// Reading and writing the abstract type go through the Polymorphic helpers, with
  /// RdSqlProject_Unknown.Read passed to ReadAbstract.
  /// </summary>
  public abstract class RdSqlProject : JetBrains.Rd.Base.RdBindableBase
  {
    public string ProjectFilePath { get; private set; }
    
    protected RdSqlProject(string projectFilePath)
    {
      // Every subclass constructor chains here, so ProjectFilePath is never null.
      if (projectFilePath == null) throw new System.ArgumentNullException("projectFilePath");
      
      ProjectFilePath = projectFilePath;
    }
    public static JetBrains.Rd.CtxReadDelegate<RdSqlProject> Read = JetBrains.Rd.Impl.Polymorphic<RdSqlProject>.ReadAbstract(RdSqlProject_Unknown.Read);
    
    public static JetBrains.Rd.CtxWriteDelegate<RdSqlProject> Write = JetBrains.Rd.Impl.Polymorphic<RdSqlProject>.Write;
  }
}
