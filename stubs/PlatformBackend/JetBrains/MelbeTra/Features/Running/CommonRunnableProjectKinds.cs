// Stand-in for the vendor platform's CommonRunnableProjectKinds: the kinds of runnable projects that
// the running features know.
using JetBrains.Rider.Model;

namespace JetBrains.MelbeTra.Features.Running
{
  public static class CommonRunnableProjectKinds
  {
    public static readonly RunnableProjectKind Console = new RunnableProjectKind("Console");
    public static readonly RunnableProjectKind DotNetCore = new RunnableProjectKind("DotNetCore");
    public static readonly RunnableProjectKind DotNetFile = new RunnableProjectKind("DotNetFile");
    public static readonly RunnableProjectKind StaticMethod = new RunnableProjectKind("StaticMethod");
    public static readonly RunnableProjectKind LaunchSettings = new RunnableProjectKind("LaunchSettings");
    public static readonly RunnableProjectKind Web = new RunnableProjectKind("Web");
    public static readonly RunnableProjectKind Docker = new RunnableProjectKind("Docker");
    public static readonly RunnableProjectKind DockerCompose = new RunnableProjectKind("DockerCompose");
    public static readonly RunnableProjectKind EcmaScript = new RunnableProjectKind("EcmaScript");
    public static readonly RunnableProjectKind IisApplication = new RunnableProjectKind("IisApplication");
    public static readonly RunnableProjectKind WcfService = new RunnableProjectKind("WcfService");
  }
}
