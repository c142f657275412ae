// Stand-in for the vendor platform's project support query of the create-test dialog (the
// dialog's view model, which would ask it, is itself a plain stand-in here).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest
{
  [SolutionComponent]
  public class QueryProjectSupport : IQueryProjectSupport
  {
  }
}
