// Stand-in for the vendor platform's DiagnosticController: the diagnostics of each key (a project,
// say) that a collector holds; registering a key's diagnostics replaces those registered before.
using System.Collections.Generic;
using JetBrains.Lifetimes;

namespace JetBrains.ProjectModel.Features.Diagnostics
{
  public class DiagnosticController<TKey>
  {
    private readonly Lifetime myLifetime;
    private readonly IDiagnosticCollector myCollector;
    private readonly Dictionary<TKey, SequentialLifetimes> myKeys = new();

    public DiagnosticController(Lifetime lifetime, IDiagnosticCollector collector)
    {
      myLifetime = lifetime;
      myCollector = collector;
    }

    public void Register(TKey key, IReadOnlyCollection<IDiagnostic> diagnostics)
    {
      SequentialLifetimes lifetimes;
      lock (myKeys)
        if (!myKeys.TryGetValue(key, out lifetimes))
          myKeys[key] = lifetimes = new SequentialLifetimes(myLifetime);
      myCollector.Collect(lifetimes.Next(), diagnostics);
    }
  }
}
