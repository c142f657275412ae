// Stand-in for the vendor platform's ProtocolSolutionInitializer: the solution component that binds
// the solution's protocol models; a product replaces it where it binds them itself.
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Protocol
{
  [SolutionInstanceComponent]
  public class ProtocolSolutionInitializer
  {
  }
}
