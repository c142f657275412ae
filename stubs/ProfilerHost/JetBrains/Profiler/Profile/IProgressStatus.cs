// Stand-in for the profiler host's IProgressStatus: how far a snapshot's download has come.
namespace JetBrains.Profiler.Profile
{
  public interface IProgressStatus
  {
    double Fraction { get; }
    string Text { get; }
  }
}
