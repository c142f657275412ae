// Stand-in for the vendor platform's IUnitTestSessionConductor: shows the unit-test sessions in the
// IDE's unit-test windows.
using JetBrains.MelbeTra.UnitTestFramework.Session;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.Session
{
  public interface IUnitTestSessionConductor
  {
    void OpenSession(IUnitTestSession session, bool activate = true);
  }
}
