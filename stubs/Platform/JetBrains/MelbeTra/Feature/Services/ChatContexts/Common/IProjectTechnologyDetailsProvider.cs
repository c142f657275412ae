// Stand-in for the vendor platform's IProjectTechnologyDetailsProvider: the technologies of a
// project that the AI chat's context tells of.
using System.Collections.Generic;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.ChatContexts.Common
{
  public interface IProjectTechnologyDetailsProvider
  {
    IEnumerable<TechnologyDetails> GetProjectTechnologyDetails(IProject project);
  }
}
