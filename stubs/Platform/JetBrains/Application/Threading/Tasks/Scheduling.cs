// Stand-in for the vendor platform's Scheduling: where a task of the shell runs: on the main
// thread's guarded queue, or in the background.
namespace JetBrains.Application.Threading.Tasks
{
  public enum Scheduling
  {
    MainGuard,
    MainGuardIndispensable,
    MainDispatcher,
    MainThreadIOBackgroundAsync,
    FreeThreaded,
    FIFO
  }
}
