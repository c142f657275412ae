// Stand-in for the vendor platform's RiderUsageListProviderBase: turns found occurrences into the
// protocol's list of usages (a product gives its own).
using System.Collections.Generic;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;

namespace JetBrains.MelbeTra.Feature.Services.Occurrences
{
  public abstract class RiderUsageListProviderBase
  {
    protected RiderUsageListProviderBase(ISolution solution) { }

    public abstract RdUsageList ConvertOccurrences(Lifetime lifetime, IReadOnlyList<IOccurrence> occurrences, IOccurrenceBrowserDescriptor descriptor);
  }
}
