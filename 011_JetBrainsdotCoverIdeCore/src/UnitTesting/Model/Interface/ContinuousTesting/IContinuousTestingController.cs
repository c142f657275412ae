using JetBrains.DataFlow;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;
using JetBrains.MelbeTra.UnitTestFramework.Session;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.ContinuousTesting
{
  /// <summary>
  /// Turns continuous testing on and off; while it is on, its session is set.
  /// </summary>
  public interface IContinuousTestingController
  {
    IProperty<IUnitTestSession> ContinuousTestingSession { get; }
    void Enable();
    void Disable();

    /// <summary>Continuous testing takes these tests of the session in place of those it had, and is turned on.</summary>
    void SetTests(IUnitTestSession session, UnitTestElements elements, bool explicitlyUserInduced);

    /// <summary>Continuous testing takes these tests of the session beside those it had, and is turned on.</summary>
    void AppendTests(IUnitTestSession session, UnitTestElements elements, bool explicitlyUserInduced);
  }
}
