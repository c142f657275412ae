// Stand-in for the vendor platform's IUnitTestSessionConductor: shows the unit-test sessions in the IDE's unit-test windows, each through its view model.
using System;
using System.Collections.Generic;
using JetBrains.DataFlow;
using JetBrains.MelbeTra.UnitTestFramework.Session;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.Session
{
  public interface IUnitTestSessionConductor
  {
    IUnitTestSessionTreeViewModel OpenSession(IUnitTestSession session, bool activate = true);
    void CloseSession(IUnitTestSession session);
    IUnitTestSessionTreeViewModel GetSession(IUnitTestSession session);
    IUnitTestSessionTreeViewModel GetSession(Guid sessionId);
    IEnumerable<IUnitTestSessionTreeViewModel> Sessions { get; }
    IProperty<IUnitTestSessionTreeViewModel> ActiveSession { get; }
  }
}
