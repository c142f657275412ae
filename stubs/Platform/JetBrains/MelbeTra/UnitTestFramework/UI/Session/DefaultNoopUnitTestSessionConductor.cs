// Stand-in for the vendor platform's DefaultNoopUnitTestSessionConductor: the conductor of a
// product without unit-test windows, which shows no session.
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.Session
{
  [SolutionComponent]
  public class DefaultNoopUnitTestSessionConductor : IUnitTestSessionConductor
  {
    public void OpenSession(IUnitTestSession session, bool activate = true)
    {
    }
  }
}
