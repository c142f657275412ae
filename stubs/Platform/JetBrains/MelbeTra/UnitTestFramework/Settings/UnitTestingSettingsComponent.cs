// Stand-in for the vendor platform's unit-testing settings component.
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.UnitTestFramework.Settings
{
  [SolutionComponent]
  public class UnitTestingSettingsComponent : IUnitTestingSettings
  {
  }
}
