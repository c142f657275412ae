// Stand-in for the vendor platform's IUnitTestSessionManager: opens sessions in their windows.
using JetBrains.MelbeTra.UnitTestFramework.Elements;

namespace JetBrains.MelbeTra.UnitTestFramework.Session
{
  public interface IUnitTestSessionManager
  {
    void OpenSession(IUnitTestSession session, bool activate, IUnitTestElement focusElement = null);
  }
}
