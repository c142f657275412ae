// Stand-in for the vendor platform's override of the watchdog of closed solutions.
namespace JetBrains.ProjectModel.SolutionWatchdog
{
  public enum SolutionWatchdogOverride
  {
    Default,
    Enabled,
    Disabled
  }
}
