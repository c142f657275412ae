// Stand-in for the vendor platform's ISolutionActivity: an activity of a solution, from its start
// to its finish.
using System;

namespace JetBrains.RdBackend.Common.Features.Fus
{
  public interface ISolutionActivity
  {
    string Name { get; }
    void Finish();
    void FinishWhen(TimeSpan minimumDuration);
  }
}
