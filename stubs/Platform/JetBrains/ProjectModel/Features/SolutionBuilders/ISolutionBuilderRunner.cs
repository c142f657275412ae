// Stand-in for the vendor platform's ISolutionBuilderRunner: what carries out a build request.
using System.Threading.Tasks;

namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  public interface ISolutionBuilderRunner
  {
    /// <summary>Whether this runner builds the request.</summary>
    bool IsApplicable(SolutionBuilderRequest request);

    /// <summary>Builds the request's projects, reporting their output and errors on the request.</summary>
    Task Run(SolutionBuilderRequest request);
  }
}
