/*
 * Reports "Aspire" as a backend-framework technology detail for projects that the project model
 * identifies as Aspire; any other project yields nothing.
 */
using System.Collections.Generic;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Aspire;
using JetBrains.MelbeTra.Feature.Services.ChatContexts.Common;

namespace JetBrains.Rider.Backend.Features.Aspire.AI;

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
public class AspireProjectTechnologyDetailsProvider : IProjectTechnologyDetailsProvider
{
  /// <summary>
  /// As an iterator, the project check runs only when the result is enumerated.
  /// </summary>
  public IEnumerable<TechnologyDetails> GetProjectTechnologyDetails(IProject project)
  {
    if (project.IsAspireProject())
      yield return new TechnologyDetails("Aspire", TechnologyDetails.TechnologyType.BackendFramework);
  }
}
