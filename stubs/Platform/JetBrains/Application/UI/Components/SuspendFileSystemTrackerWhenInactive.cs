// Stand-in for the vendor platform's SuspendFileSystemTrackerWhenInactive: suspends the tracking of
// file changes while the IDE's window is not active (a desktop shell's service; the backend hides it).
namespace JetBrains.Application.UI.Components
{
  public class SuspendFileSystemTrackerWhenInactive
  {
  }
}
