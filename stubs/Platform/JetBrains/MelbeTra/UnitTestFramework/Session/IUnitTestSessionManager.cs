// Stand-in for the vendor platform's IUnitTestSessionManager: opens sessions in their windows.
using System.Collections.Generic;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.Util.dataStructures.TypedIntrinsics;

namespace JetBrains.MelbeTra.UnitTestFramework.Session
{
  public interface IUnitTestSessionManager
  {
    void OpenSession(IUnitTestSession session, bool activate, IUnitTestElement focusElement = null);

    /// <summary>Opens the session's window with these of its tests selected.</summary>
    void OpenSession(IUnitTestSession session, bool showPresentation, IReadOnlyCollection<Int32<IUnitTestElement>> selectedTests);
  }
}
