/*
 * Exposes an observable flag for covering tests that have no coverage information.
 */
using JetBrains.DataFlow;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.ContinuousTesting
{
  public interface IContinuousTestingSettings
  {
    IProperty<bool> CoverTestsWithoutCoverageInfo { get; }
  }
}
