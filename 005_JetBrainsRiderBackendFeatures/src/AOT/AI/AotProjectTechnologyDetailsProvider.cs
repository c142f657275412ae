/*
 * Reports "AOT" as a backend-framework technology detail for projects that the project model
 * identifies as AOT; any other project yields nothing.
 */
using System.Collections.Generic;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Aot;
using JetBrains.MelbeTra.Feature.Services.ChatContexts.Common;

namespace JetBrains.Rider.Backend.Features.AOT.AI;

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
public class AotProjectTechnologyDetailsProvider : IProjectTechnologyDetailsProvider
{
  /// <summary>
  /// As an iterator, the project check runs only when the result is enumerated.
  /// </summary>
  public IEnumerable<TechnologyDetails> GetProjectTechnologyDetails(IProject project)
  {
    if (project.IsAotProject())
      yield return new TechnologyDetails("AOT", TechnologyDetails.TechnologyType.BackendFramework);
  }
}
