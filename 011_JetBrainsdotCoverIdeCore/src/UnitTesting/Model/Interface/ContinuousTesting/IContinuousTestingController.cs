using JetBrains.DataFlow;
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
  }
}
