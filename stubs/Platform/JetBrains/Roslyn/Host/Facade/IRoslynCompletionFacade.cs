// Stand-in for the vendor platform's IRoslynCompletionFacade: the analyzer worker's completion service:
// a project's id in the worker and the completion providers it runs for the project.
using System.Collections.Generic;
using JetBrains.ProjectModel;
using JetBrains.Roslyn.Host.Models;

namespace JetBrains.Roslyn.Host.Facade
{
  public interface IRoslynCompletionFacade
  {
    string GetProjectId(IProject project);
    List<RdCompletionProviderInfo> GetCompletionProvidersForProject(string projectName);
  }
}
