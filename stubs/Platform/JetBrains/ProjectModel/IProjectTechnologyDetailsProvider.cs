// Stand-in for the vendor platform's IProjectTechnologyDetailsProvider: tells the AI assistant's chat
// which technologies a project uses.
using System.Collections.Generic;
using JetBrains.MelbeTra.Feature.Services.ChatContexts.Common;

namespace JetBrains.ProjectModel
{
  public interface IProjectTechnologyDetailsProvider
  {
    IEnumerable<TechnologyDetails> GetProjectTechnologyDetails(IProject project);
  }
}
