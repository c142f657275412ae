// Stand-in for the vendor platform's IRunnableProjectActivator: tells cheaply whether a project may be
// runnable, before the providers are asked about it.
using JetBrains.ProjectModel;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.RunnableProjectsHost.RunnableProjectProviders
{
  public interface IRunnableProjectActivator
  {
    bool IsPossibleRunnableProject(IProject project);
  }
}
