// Stand-in for the vendor platform's UnitTestSessionManager: opens a session through the conductor.
using System.Collections.Generic;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.Util.dataStructures.TypedIntrinsics;
using JetBrains.MelbeTra.UnitTestFramework.UI.Session;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.UnitTestFramework.Session
{
  [SolutionComponent]
  public class UnitTestSessionManager : IUnitTestSessionManager
  {
    private readonly IUnitTestSessionConductor myConductor;

    public UnitTestSessionManager(IUnitTestSessionRepository repository, IUnitTestSessionConductor conductor) => myConductor = conductor;

    public virtual void OpenSession(IUnitTestSession session, bool activate, IUnitTestElement focusElement = null) => myConductor.OpenSession(session, activate);

    public virtual void OpenSession(IUnitTestSession session, bool showPresentation, IReadOnlyCollection<Int32<IUnitTestElement>> selectedTests) =>
      myConductor.OpenSession(session, showPresentation);
  }
}
