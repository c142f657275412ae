// Stand-in for the vendor platform's TaskHost: its default scheduling.
namespace JetBrains.Application.Threading.Tasks
{
  public static class TaskHost
  {
    public const Scheduling DefaultScheduling = Scheduling.FreeThreaded;
  }
}
