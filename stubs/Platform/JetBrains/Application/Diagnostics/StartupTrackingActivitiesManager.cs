// Stand-in for the vendor platform's StartupTrackingActivitiesManager: the activities of the shell's
// start that are tracked (a host: none are tracked here).
namespace JetBrains.Application.Diagnostics
{
  [ShellComponent]
  public class StartupTrackingActivitiesManager
  {
  }
}
