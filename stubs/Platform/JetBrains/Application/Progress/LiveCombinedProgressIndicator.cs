// Stand-in for the vendor platform's LiveCombinedProgressIndicator: the progress of several parts of a
// work while its lifetime lasts; stopping it cancels the parts.
using System.Collections.Generic;
using JetBrains.Lifetimes;

namespace JetBrains.Application.Progress
{
  public class LiveCombinedProgressIndicator : ProgressIndicator
  {
    private readonly List<IProgressIndicator> myParts = new List<IProgressIndicator>();

    public LiveCombinedProgressIndicator(Lifetime lifetime) : base(lifetime) { lifetime.OnTermination(Stop); }

    public void Add(Lifetime lifetime, IProgressIndicator indicator)
    {
      lock (myParts) myParts.Add(indicator);
      lifetime.OnTermination(() => { lock (myParts) myParts.Remove(indicator); });
    }

    public void Stop()
    {
      lock (myParts) foreach (var part in myParts) (part as ProgressIndicatorBase)?.Cancel();
    }
  }
}
