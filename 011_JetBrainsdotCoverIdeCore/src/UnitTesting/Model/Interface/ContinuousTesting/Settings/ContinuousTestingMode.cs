/*
 * Numbers the continuous testing modes from 1, so the default value 0 matches no member.
 */
namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.ContinuousTesting.Settings
{
  public enum ContinuousTestingMode
  {
    RunAll = 1,
    RunNewAndOutdated = 2,
    CoverNewAndOutdated = 3
  }
}
