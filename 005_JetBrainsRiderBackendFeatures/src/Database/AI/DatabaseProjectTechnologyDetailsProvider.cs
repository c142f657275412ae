/*
 * Reports a "Sql Database" framework entry for SQL projects and nothing for any other project.
 */
using System.Collections.Generic;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.ChatContexts.Common;

namespace JetBrains.Rider.Backend.Features.Database.AI
{
  [SolutionComponent(Instantiation.DemandAnyThreadSafe)]
  public class DatabaseProjectTechnologyDetailsProvider : IProjectTechnologyDetailsProvider
  {
    public IEnumerable<TechnologyDetails> GetProjectTechnologyDetails(IProject project)
    {
      // The iterator yields at most one item; for non-SQL projects the sequence is empty.
      if (project.IsSqlProject())
        yield return new TechnologyDetails("Sql Database", TechnologyDetails.TechnologyType.Framework, null);
    }
  }
}
