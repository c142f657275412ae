/*
 * Sums up a build request as one result kind by checking its flags in a fixed order.
 */
using JetBrains.ProjectModel.Features.SolutionBuilders;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.SolutionBuilder.Extensions
{
  internal static class SolutionBuilderRequestExtensions
  {
    public static BuildResultKind GetBuildResultKind(this SolutionBuilderRequest buildRequest)
    {
      // Cancellation ranks above errors, and errors above warnings. For example, a cancelled build
      // with errors reports Cancelled.
      if (buildRequest.HasCancelled.Value) 
        return BuildResultKind.Cancelled;
      if (buildRequest.HasErrors.Value) 
        return BuildResultKind.Errors;
      if (buildRequest.HasWarnings.Value) 
        return BuildResultKind.Warnings;

      return BuildResultKind.Success;
    }
  }
}
