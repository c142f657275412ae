/*
 * Contract for a component that is handed solution builder requests through its one method.
 */
using JetBrains.ProjectModel.Features.SolutionBuilders;

namespace JetBrains.Rider.Backend.Features.SolutionBuilder;

public interface ISourceGeneratorsInvalidationSupport
{
  void HandleBuildRequest(SolutionBuilderRequest builderRequest);
}
