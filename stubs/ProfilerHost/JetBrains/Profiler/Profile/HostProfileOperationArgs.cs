// Stand-in for the profiler host's notification of a snapshot download: its stage and, while it
// progresses, its status.
namespace JetBrains.Profiler.Profile
{
  public sealed class HostProfileOperationArgs
  {
    public HostProfileOperationArgs(StartProgressFinish action, IProgressStatus status)
    {
      Action = action;
      Status = status;
    }

    public StartProgressFinish Action { get; }
    public IProgressStatus Status { get; }
  }
}
