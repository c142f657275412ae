// Stand-in for the vendor platform's DefaultNoopUnitTestSessionConductor: the conductor of a product without unit-test windows, which shows no session.
using System;
using System.Collections.Generic;
using JetBrains.DataFlow;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.Session
{
  [SolutionComponent]
  public class DefaultNoopUnitTestSessionConductor : IUnitTestSessionConductor
  {
    public IUnitTestSessionTreeViewModel OpenSession(IUnitTestSession session, bool activate = true) => null;
    public void CloseSession(IUnitTestSession session) { }
    public IUnitTestSessionTreeViewModel GetSession(IUnitTestSession session) => null;
    public IUnitTestSessionTreeViewModel GetSession(Guid sessionId) => null;
    public IEnumerable<IUnitTestSessionTreeViewModel> Sessions => new IUnitTestSessionTreeViewModel[0];
    public IProperty<IUnitTestSessionTreeViewModel> ActiveSession { get; } = new Property<IUnitTestSessionTreeViewModel>("ActiveSession");
  }
}
