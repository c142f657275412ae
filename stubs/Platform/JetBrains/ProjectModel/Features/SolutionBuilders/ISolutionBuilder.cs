// Stand-in for the vendor platform's ISolutionBuilder: builds projects of the solution.
using System;

namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  public interface ISolutionBuilder
  {
    /// <summary>Starts the build and hands the started request to the callback.</summary>
    void StartBuildAndGetResult(SolutionBuilderRequest request, Action<SolutionBuilderRequest> started);
  }
}
