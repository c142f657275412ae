// Stand-in for the vendor platform's IRunnableProjectProvider of the backend: the older name of the
// running features' provider of runnable projects, whose members it has.
namespace JetBrains.RdBackend.Common.Features.ProjectModel.RunnableProjectsHost.RunnableProjectProviders
{
  public interface IRunnableProjectProvider : JetBrains.MelbeTra.Features.Running.IRunnableProjectProvider
  {
  }
}
