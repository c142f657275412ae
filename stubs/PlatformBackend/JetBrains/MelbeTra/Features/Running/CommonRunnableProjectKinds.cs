// Stand-in for the vendor platform's CommonRunnableProjectKinds: the kinds of runnable projects that
// the running features know. Where the providers make a kind of the model's own, the common name is
// that very kind: a project of launch settings is made as the model's Console kind, an SDK project's
// console program as NetCoreApp and a static method's as ProgramRunInOwnProcess, so what is read under
// the common name is what the provider set.
using JetBrains.Rider.Model;

namespace JetBrains.MelbeTra.Features.Running
{
  public static class CommonRunnableProjectKinds
  {
    public static readonly RunnableProjectKind Console = RunnableProjectKind.Console;
    public static readonly RunnableProjectKind DotNetCore = RunnableProjectKind.NetCoreApp;
    public static readonly RunnableProjectKind DotNetFile = new RunnableProjectKind("DotNetFile");
    public static readonly RunnableProjectKind StaticMethod = RunnableProjectKind.ProgramRunInOwnProcess;
    public static readonly RunnableProjectKind LaunchSettings = RunnableProjectKind.Console;
    public static readonly RunnableProjectKind Web = new RunnableProjectKind("Web");
    public static readonly RunnableProjectKind Docker = new RunnableProjectKind("Docker");
    public static readonly RunnableProjectKind DockerCompose = new RunnableProjectKind("DockerCompose");
    public static readonly RunnableProjectKind EcmaScript = new RunnableProjectKind("EcmaScript");
    public static readonly RunnableProjectKind IisApplication = new RunnableProjectKind("IisApplication");
    public static readonly RunnableProjectKind WcfService = new RunnableProjectKind("WcfService");
  }
}
