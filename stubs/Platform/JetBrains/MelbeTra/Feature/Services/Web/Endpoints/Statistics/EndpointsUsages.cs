// Stand-in for the vendor platform's EndpointsUsages: the usage statistics of the web endpoints'
// navigation, counted.
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Web.Endpoints.Statistics
{
  [SolutionComponent]
  public class EndpointsUsages
  {
    public int NavigationsToPathSegmentDeclarations { get; private set; }
    public int NavigationsToQueryParameterDeclarations { get; private set; }

    public void LogNavigateToPathSegmentDeclaration(ISolution solution) => NavigationsToPathSegmentDeclarations++;
    public void LogNavigateToQueryParameterDeclaration(ISolution solution) => NavigationsToQueryParameterDeclarations++;
  }
}
